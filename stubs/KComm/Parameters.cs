// Stand-in for KComm (the device maker's library, which can't be had): the connection parameters
// that KCommDialogsWPF fills in.
using System.Net;

namespace KComm.Parameters
{
    public enum CONNECTION_TYPE { USB, RS232, UDP }

    public class ConnectionParams
    {
        public CONNECTION_TYPE connection_type;
        /// <summary>
        /// With a receive thread, every line the device sends is handed to the protocol as it
        /// arrives.
        /// </summary>
        public bool hasReceiveThread;
    }

    public class ConnectionParamSerial : ConnectionParams
    {
        public string Port;
        public int baud = 115200;
    }

    public class ConnectionParamsUDP : ConnectionParams
    {
        public IPAddress ipAddress;
        public int port;
    }

    public class ConnectionParamsTCP : ConnectionParams
    {
        public IPAddress ipAddress;
        public int port;
    }
}
