// Stand-in for KComm (the device maker's library, which can't be had): only the members that
// KCommDialogsWPF calls. A command is one text line of this stand-in's own form,
// "NAME[?] [parameters]", and the device answers it with one line that names the command and ends
// in OK or ERR, or carries the value asked for: "NAME value".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using KComm.Parameters;
using KComm.Protocols;

namespace KComm.Connections
{
    public abstract class Connection
    {
        public delegate void ConnectionErrorHandler();
        /// <summary>
        /// Raised on the calling thread when the device does not answer a command in time.
        /// </summary>
        public event ConnectionErrorHandler ConnectionError;

        public Protocol protocol;
        public bool _isConnected;
        /// <summary>
        /// The byte that ends each line the device sends.
        /// </summary>
        public byte DataEndByte = (byte)'\n';

        private const int ResponseTimeout = 2000;

        // Group, name on screen, command and whether the device lets it be set.
        private static readonly (string group, string name, string command, bool editable)[] details =
        {
            ("Unit Info", "Model", "MODEL", false),
            ("Unit Info", "Firmware Version", "VERSION", false),
            ("Unit Info", "Serial Number", "SN", false),
            ("Unit Info", "Device Name", "NAME", true),
            ("Connectivity", "IP Address", "NET-IP", true),
            ("Connectivity", "Mask", "NET-MASK", true),
            ("Connectivity", "Gateway", "NET-GATE", true),
        };

        protected ConnectionParams connectionParams;
        private string pending = "";
        private Thread receiveThread;
        private readonly BlockingCollection<string> received = new BlockingCollection<string>();

        protected abstract void Open();
        protected abstract void Close();
        protected abstract void Write(byte[] data);
        /// <summary>
        /// Returns what arrived, null when nothing came within the timeout (-1 waits for ever), or
        /// an empty array when the other side closed.
        /// </summary>
        protected abstract byte[] Receive(int timeout);

        public void addConnectionParams(ConnectionParams parameters)
        {
            connectionParams = parameters;
        }

        public void Connect()
        {
            Open();
            _isConnected = true;
            if (connectionParams.hasReceiveThread)
            {
                receiveThread = new Thread(receiveLines);
                receiveThread.IsBackground = true;
                receiveThread.Start();
            }
        }

        public void Disconnect()
        {
            _isConnected = false;
            Close();
        }

        public bool isConnected()
        {
            return _isConnected;
        }

        public void Send(string data)
        {
            Write(Encoding.ASCII.GetBytes(data));
        }

        /// <summary>
        /// Sends the command, with "?" when it asks for a value, and returns the device's answer,
        /// or "" when none came in time; a silent call raises no ConnectionError then.
        /// </summary>
        public string SendCommandWaitResponse(string command, string[] parameters, bool isQuery, bool silent)
        {
            string line = command + (isQuery ? "?" : "");
            if (parameters != null && parameters.Length > 0)
                line += " " + string.Join(" ", parameters);

            string reply;
            while (received.TryTake(out reply)) { }
            Send(line + "\r\n");

            if (receiveThread == null)
                reply = readLine(ResponseTimeout);
            else if (!received.TryTake(out reply, ResponseTimeout))
                reply = null;

            if (reply == null)
            {
                if (!silent && ConnectionError != null)
                    ConnectionError();
                return "";
            }
            return reply;
        }

        public bool ping()
        {
            return SendCommandWaitResponse("PING", null, false, true).EndsWith(" OK");
        }

        public bool isSecure()
        {
            return SendCommandWaitResponse("SECURITY", null, true, false).EndsWith(" ON");
        }

        /// <summary>
        /// Adds one detail for each property of the group, its Value being the device's answer
        /// without the command's name ("ERR" when refused, "" when unanswered).
        /// </summary>
        public void retrieveDeviceDetailsByGroupID(ref List<DeviceDetail> deviceDetails, string groupId)
        {
            foreach (var property in details)
            {
                if (property.group != groupId)
                    continue;

                string reply = SendCommandWaitResponse(property.command, null, true, false);
                DeviceDetail detail = new DeviceDetail();
                detail.Name = property.name;
                detail.Value = reply.Length > property.command.Length ? reply.Substring(property.command.Length + 1) : "";
                detail.Editable = property.editable;
                detail.GroupId = groupId;
                deviceDetails.Add(detail);
            }
        }

        /// <summary>
        /// Sets the detail's Value on the device and returns its answer, which holds the value now
        /// set, or ERR.
        /// </summary>
        public string setDeviceDetail(DeviceDetail detail)
        {
            foreach (var property in details)
            {
                if (property.name == detail.Name)
                    return SendCommandWaitResponse(property.command, new string[] { detail.Value }, false, false);
            }
            return "";
        }

        private void receiveLines()
        {
            try
            {
                while (_isConnected)
                {
                    string line = readLine(Timeout.Infinite);
                    if (line == null)
                        continue;
                    if (protocol != null)
                        protocol.lineReceived(line);
                    received.Add(line);
                }
            }
            catch (Exception)
            {
                // Closing the connection ends the wait with an exception, and with it this thread.
            }
        }

        private string readLine(int timeout)
        {
            int end;
            while ((end = pending.IndexOf((char)DataEndByte)) < 0)
            {
                byte[] data = Receive(timeout);
                if (data == null)
                    return null;
                if (data.Length == 0)
                {
                    _isConnected = false;
                    return null;
                }
                pending += Encoding.ASCII.GetString(data);
            }
            string line = pending.Substring(0, end).Trim();
            pending = pending.Substring(end + 1);
            return line;
        }
    }

    public class ConnectionUDP : Connection
    {
        private UdpClient client;

        protected override void Open()
        {
            ConnectionParamsUDP udp = (ConnectionParamsUDP)connectionParams;
            client = new UdpClient();
            client.Connect(udp.ipAddress, udp.port);
        }

        protected override void Close()
        {
            client.Close();
        }

        protected override void Write(byte[] data)
        {
            client.Send(data, data.Length);
        }

        protected override byte[] Receive(int timeout)
        {
            client.Client.ReceiveTimeout = timeout;
            try
            {
                System.Net.IPEndPoint from = null;
                return client.Receive(ref from);
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
            {
                return null;
            }
        }
    }

    public class ConnectionTCP : Connection
    {
        private TcpClient client;

        protected override void Open()
        {
            ConnectionParamsTCP tcp = (ConnectionParamsTCP)connectionParams;
            client = new TcpClient();
            client.Connect(tcp.ipAddress, tcp.port);
        }

        protected override void Close()
        {
            client.Close();
        }

        protected override void Write(byte[] data)
        {
            client.GetStream().Write(data, 0, data.Length);
        }

        protected override byte[] Receive(int timeout)
        {
            client.Client.ReceiveTimeout = timeout;
            byte[] buffer = new byte[1024];
            try
            {
                int count = client.GetStream().Read(buffer, 0, buffer.Length);
                Array.Resize(ref buffer, count);
                return buffer;
            }
            catch (IOException e) when (e.InnerException is SocketException && ((SocketException)e.InnerException).SocketErrorCode == SocketError.TimedOut)
            {
                return null;
            }
        }
    }

    public class ConnectionSerial : Connection
    {
        private SerialPort port;

        protected override void Open()
        {
            ConnectionParamSerial serial = (ConnectionParamSerial)connectionParams;
            port = new SerialPort(serial.Port, serial.baud);
            port.Open();
        }

        protected override void Close()
        {
            port.Close();
        }

        protected override void Write(byte[] data)
        {
            port.Write(data, 0, data.Length);
        }

        protected override byte[] Receive(int timeout)
        {
            port.ReadTimeout = timeout;
            try
            {
                return new byte[] { (byte)port.ReadByte() };
            }
            catch (TimeoutException)
            {
                return null;
            }
        }

        /// <summary>
        /// Sends the line that switches the device on this port to the 3000 protocol. A port that
        /// can't be opened is left alone: the connection that follows reports it.
        /// </summary>
        public void swithToP3k(string portName)
        {
            try
            {
                using (SerialPort switchPort = new SerialPort(portName, 115200))
                {
                    switchPort.Open();
                    switchPort.Write("PROTOCOL 3000\r\n");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
