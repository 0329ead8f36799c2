// Plain stand-in for the device (see Device.cs). Usage: DeviceStandIn [port] [password]
// The port is 50000 unless given; a password turns security on.
using System;
using System.Threading;

namespace DeviceStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 50000;
            string password = args.Length > 1 ? args[1] : null;

            new Device(password).Serve(port);
            Console.WriteLine("Device stand-in on 127.0.0.1:{0} (UDP and TCP), security {1}", port, password == null ? "off" : "on");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
