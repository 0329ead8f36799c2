// Plain stand-in for the device that KCommDialogsWPF reaches through the KComm stand-in: it
// answers KComm's command lines on 127.0.0.1 over UDP and TCP from a small table of properties,
// which a set changes. With a password given, security is on: only PING, SECURITY? and LOGIN are
// answered until the client has logged in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class Device
    {
        private readonly string password;
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>
        {
            { "MODEL", "STAND-IN" }, { "VERSION", "1.0.0" }, { "SN", "0000001" }, { "NAME", "Device 1" },
            { "NET-IP", "127.0.0.1" }, { "NET-MASK", "255.0.0.0" }, { "NET-GATE", "0.0.0.0" },
        };
        private readonly HashSet<string> editable = new HashSet<string> { "NAME", "NET-IP", "NET-MASK", "NET-GATE" };
        private readonly HashSet<string> loggedIn = new HashSet<string>();

        public Device(string password)
        {
            this.password = password;
        }

        /// <summary>
        /// Serves UDP and TCP on 127.0.0.1 at the port, each on a background thread.
        /// </summary>
        public void Serve(int port)
        {
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            TcpListener tcp = new TcpListener(IPAddress.Loopback, port);
            tcp.Start();

            Background(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    string text;
                    try
                    {
                        text = Encoding.ASCII.GetString(udp.Receive(ref from));
                    }
                    catch (SocketException)
                    {
                        continue; // Windows reports here a client that has gone away.
                    }
                    foreach (string line in text.Split('\r', '\n'))
                        if (line.Length > 0)
                        {
                            byte[] reply = Encoding.ASCII.GetBytes(Answer(line, from.ToString()) + "\r\n");
                            udp.Send(reply, reply.Length, from);
                        }
                }
            });
            Background(() =>
            {
                while (true)
                {
                    TcpClient client = tcp.AcceptTcpClient();
                    Background(() =>
                    {
                        using (client)
                        {
                            StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                            StreamWriter writer = new StreamWriter(client.GetStream(), Encoding.ASCII) { AutoFlush = true };
                            string session = client.Client.RemoteEndPoint.ToString();
                            string line;
                            while ((line = reader.ReadLine()) != null)
                                if (line.Length > 0)
                                    writer.Write(Answer(line, session) + "\r\n");
                        }
                    });
                }
            });
        }

        /// <summary>
        /// The answer to one command line from the client named by session.
        /// </summary>
        public string Answer(string line, string session)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            bool query = words[0].EndsWith("?");
            string name = words[0].TrimEnd('?');
            string value = words.Length > 1 ? words[1] : "";

            lock (properties)
            {
                switch (name)
                {
                    case "PING":
                        return "PING OK";
                    case "SECURITY":
                        return "SECURITY " + (password == null ? "OFF" : "ON");
                    case "LOGIN":
                        string[] login = value.Split(new[] { ' ' }, 2);
                        if (password != null && !(login.Length == 2 && (login[0] == "user" || login[0] == "admin") && login[1] == password))
                            return "LOGIN ERR";
                        loggedIn.Add(session);
                        return "LOGIN OK";
                }

                if ((password != null && !loggedIn.Contains(session)) || !properties.ContainsKey(name) || (!query && !editable.Contains(name)))
                    return name + " ERR";
                if (!query)
                    properties[name] = value;
                return name + " " + properties[name];
            }
        }

        private static void Background(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
