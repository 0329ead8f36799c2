// Stand-in for KComm (the device maker's library, which can't be had): the serial ports that
// ConnectionDlg offers.
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;

namespace KComm.Devices
{
    public static class SerialDevice
    {
        public static List<string> GetGeneralSerialDevices()
        {
            return new List<string>(SerialPort.GetPortNames());
        }

        /// <summary>
        /// The ports whose device names Telvilor, asked of WMI; none where WMI can't be asked.
        /// </summary>
        public static List<string> GetTelvilorSerialDevices()
        {
            List<string> ports = new List<string>();
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return ports;

            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_PnPEntity WHERE Name LIKE '%(COM%'"))
            {
                foreach (ManagementBaseObject device in searcher.Get())
                {
                    string name = (string)device["Name"];
                    if (name.IndexOf("Telvilor", StringComparison.OrdinalIgnoreCase) >= 0)
                        ports.Add(name.Substring(name.LastIndexOf("(COM") + 1).TrimEnd(')'));
                }
            }
            return ports;
        }
    }
}
