// Stand-in for KComm (the device maker's library, which can't be had): the protocols that
// ConnectionDlg chooses from, and the device details. The protocols all share this stand-in's one
// line form; each received line is handed on to the dataReceived event.
using System;

namespace KComm.Protocols
{
    public enum ProtocolName { Telvilor_3000, Telvilor_GIL, Telvilor_2000, Telvilor_RFC, Protocol_PLumensNative, Protocol_PLumensSA }

    public class Protocol
    {
        public delegate void dataReceivedHandler(string[] data, string type, int kid);
        public event dataReceivedHandler dataReceived;

        /// <summary>
        /// Called by the connection for each line the device sends; the answer to a ping is typed
        /// HANDSHAKE. This form carries no target id, so kid is 0.
        /// </summary>
        public void lineReceived(string line)
        {
            if (dataReceived != null)
                dataReceived(line.Split(' '), line.StartsWith("PING") ? "HANDSHAKE" : "TELVILOR", 0);
        }
    }

    public class Protocol3000 : Protocol { }

    public class ProtocolLuments : Protocol { }

    public class Protocol2000 : Protocol { }

    public class ProtocolRFC : Protocol { }

    /// <summary>
    /// Native and SA devices speak the same line form here, so the name is not kept.
    /// </summary>
    public class PLumensNative : Protocol
    {
        public PLumensNative(ProtocolName name) { }
    }

    public class DeviceDetail
    {
        public string Name;
        public string Value;
        public bool Editable;
        public string GroupId;
    }
}
