/*
 * Each test starts its own Device server on a free loopback port, connects a KComm Connection to
 * it the way the connect dialog does, and then runs ping, security, login and detail reads and
 * sets over UDP or TCP. The tests share no device or port. The background threads of earlier
 * devices keep running until the test process ends.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DeviceStandIn;
using KComm.Connections;
using KComm.Parameters;
using KComm.Protocols;
using Xunit;

namespace KCommDialogs.Tests
{
    /// <summary>
    /// ConnectionDlg, LogInDialog and DeviceDetails, followed through KComm to the device stand-in
    /// in the order the dialogs make their calls.
    /// </summary>
    public class DeviceTests
    {
        private static int FreePort()
        {
            // Binding port 0 makes the OS pick a free port. The listener is stopped at once so
            // that the Device can bind the same number for TCP and UDP.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static int StartDevice(string password)
        {
            int port = FreePort();
            // Serve binds both sockets before it returns, and only the loops run in the
            // background, so a test can connect straight away.
            new Device(password).Serve(port);
            return port;
        }

        // As btn_connect_Click builds it.
        private static Connection Connect(bool udp, int port, Protocol protocol)
        {
            ConnectionParams parameters;
            Connection connection;
            if (udp)
            {
                parameters = new ConnectionParamsUDP { ipAddress = IPAddress.Loopback, port = port };
                connection = new ConnectionUDP();
            }
            else
            {
                parameters = new ConnectionParamsTCP { ipAddress = IPAddress.Loopback, port = port };
                connection = new ConnectionTCP();
            }
            // Protocol and parameters must be set before Connect, which reads hasReceiveThread and
            // starts the thread that hands each line to the protocol and then to the reply queue.
            connection.protocol = protocol;
            parameters.hasReceiveThread = true;
            connection.addConnectionParams(parameters);
            connection.Connect();
            return connection;
        }

        private static List<DeviceDetail> Details(Connection connection, string groupId)
        {
            List<DeviceDetail> details = new List<DeviceDetail>();
            connection.retrieveDeviceDetailsByGroupID(ref details, groupId);
            return details;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Connect_finds_a_device_that_answers_and_is_not_secured(bool udp)
        {
            Connection connection = Connect(udp, StartDevice(null), new Protocol3000());

            // With no password the device answers "SECURITY OFF", so isSecure's " ON" check fails.
            Assert.True(connection.ping() && connection.isConnected());
            Assert.False(connection.isSecure());
            connection.Disconnect();
            Assert.False(connection.isConnected());
        }

        [Fact]
        public void The_answer_to_ping_reaches_the_protocol_as_a_handshake()
        {
            Protocol2000 protocol = new Protocol2000();
            List<string> types = new List<string>();
            protocol.dataReceived += (data, type, kid) => types.Add(type + " " + data[0]);
            Connection connection = Connect(true, StartDevice(null), protocol);

            // The receive thread calls the protocol before it queues the line, so by the time ping
            // returns the handler has already recorded "HANDSHAKE" with the first word "PING".
            Assert.True(connection.ping());
            Assert.Contains("HANDSHAKE PING", types);
        }

        [Fact]
        public void A_device_that_does_not_answer_fails_the_ping_silently_and_times_out_commands_with_an_error()
        {
            int errors = 0;
            // Nothing listens on this port, so every command waits out the two-second response
            // timeout and returns "".
            Connection connection = Connect(true, FreePort(), new Protocol3000());
            connection.ConnectionError += () => errors++;

            Assert.False(connection.ping());
            // ping is silent, so it raises no ConnectionError; the MODEL query is not silent, so
            // the count goes from 0 to 1.
            Assert.Equal(0, errors);
            Assert.Equal("", connection.SendCommandWaitResponse("MODEL", null, true, false));
            Assert.Equal(1, errors);
        }

        [Fact]
        public void A_secured_device_answers_only_after_a_login_with_its_password()
        {
            Connection connection = Connect(true, StartDevice("secret"), new Protocol3000());

            Assert.True(connection.isSecure());
            // Before login every property is refused: "MODEL ERR" is longer than "MODEL", so Value
            // is the text after the name and the space, "ERR".
            Assert.All(Details(connection, "Unit Info"), d => Assert.Equal("ERR", d.Value));
            Assert.DoesNotContain("OK", connection.SendCommandWaitResponse("LOGIN", new[] { "user", "wrong" }, false, false));
            // The device now counts this connection's remote endpoint as logged in, so later
            // commands on the same connection are answered.
            Assert.Contains("OK", connection.SendCommandWaitResponse("LOGIN", new[] { "admin", "secret" }, false, false));
            Assert.Equal("STAND-IN", Details(connection, "Unit Info").Single(d => d.Name == "Model").Value);
        }

        [Fact]
        public void Device_details_are_read_by_group_and_an_editable_one_is_set_on_the_device()
        {
            Connection connection = Connect(false, StartDevice(null), new Protocol3000());

            List<DeviceDetail> unit = Details(connection, "Unit Info");
            Assert.Equal(new[] { "Model", "Firmware Version", "Serial Number", "Device Name" }, unit.Select(d => d.Name));
            Assert.All(unit, d => Assert.Equal("Unit Info", d.GroupId));
            Assert.Equal(new[] { "127.0.0.1", "255.0.0.0", "0.0.0.0" }, Details(connection, "Connectivity").Select(d => d.Value));

            DeviceDetail name = unit.Single(d => d.Name == "Device Name");
            Assert.True(name.Editable);
            name.Value = "Room 2";
            // The device splits the line only at the first space, so "NAME Room 2" sets the whole
            // of "Room 2" and echoes it back.
            Assert.Contains("Room 2", connection.setDeviceDetail(name));
            Assert.Equal("Room 2", Details(connection, "Unit Info").Single(d => d.Name == "Device Name").Value);

            DeviceDetail model = unit.Single(d => d.Name == "Model");
            Assert.False(model.Editable);
            model.Value = "OTHER";
            // setDeviceDetail sends whatever the Editable flag says; the device refuses MODEL and
            // answers "MODEL ERR".
            Assert.DoesNotContain("OTHER", connection.setDeviceDetail(model));
        }
    }
}
