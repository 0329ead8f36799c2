/*
 * Shows a modal connection dialog where the user picks Ethernet, USB or RS-232 and the dialog
 * opens a KComm connection for it. The constructor fills the port lists and restores the last
 * choices from the user settings. A caller then sets the public fields, and the Loaded handler
 * applies them to the layout. On Connect, the dialog builds transport parameters and a Connection,
 * then attaches the protocol object chosen by `protocol`. It connects, pings and runs a login when
 * the device asks for one, then sets DialogResult. The text fields and the selected transport are
 * saved to the settings on cancel and again whenever the window closes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CustomControls;
using KComm.Connections;
using KComm.Devices;
using KComm.Parameters;
using KComm.Protocols;
using KCommDialogsWPF.Properties;


namespace KCommDialogsWPF.Dialogs
{
	/// <summary>
	/// Interaction logic for ConnectionDlg.xaml
	/// </summary>
	public partial class ConnectionDlg : KDialog
	{
		/// <summary>
		/// Chooses which device list fills the USB combo box; the constructor reads it before a
		/// caller can change it, so a change only shows through Loaded or a refresh.
		/// </summary>
		public bool TelvilorDevicesOnly = true;
		public bool securityActivated = false;
		/// <summary>
		/// Picks the protocol object attached in btn_connect_Click; for Telvilor_GIL and the two
		/// PLumens protocols it also changes the serial settings used.
		/// </summary>
		public ProtocolName protocol = ProtocolName.Telvilor_3000;
		public bool ShowErrors = true;

		/// <summary>
		/// Used only when neither USB nor serial is checked, to choose between UDP and TCP; both
		/// read the same address and port boxes.
		/// </summary>
		public bool IsUDP = true;
		public bool showUSB = true;
		public bool showEthernet = true;
		public bool showSerial = true;
		/// <summary>
		/// Sets the serial panel height in enableConnectionType (74 when shown, 40 when hidden);
		/// when false, PLumensNative over serial always uses 115200 baud.
		/// </summary>
		public bool serialShowBaudRateSelection = false;
		/// <summary>
		/// When not empty, replaces the port box text on Loaded and on a factory-default click.
		/// </summary>
		public string defaultPort = "";
		/// <summary>
		/// Holds the connection built by the last Connect click; it stays assigned after a failed
		/// attempt and after the dialog closes.
		/// </summary>
		public Connection connect = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConnectionDlg()
		{
			InitializeComponent();

			
			rbnEthernet.IsChecked = true;


			cmbUSBPorts.Items.Clear();

			List<string> devs = new List<string>();

			if (TelvilorDevicesOnly)
			{
				devs = SerialDevice.GetTelvilorSerialDevices();
			}
			else
			{
				devs = SerialDevice.GetGeneralSerialDevices();
			}

			foreach (string str in devs)
			{
				cmbUSBPorts.Items.Add(str);
			}

			// The placeholder keeps Items[0] valid below, and btn_connect_Click refuses to connect
			// with it.
			if (cmbUSBPorts.Items.Count == 0)
			{
				cmbUSBPorts.Items.Add(_NOUSB);
			}

			cmbUSBPorts.Text = cmbUSBPorts.Items[0].ToString();

			cmbxSerialPort.Items.Clear();

			foreach (String Port in SerialPort.GetPortNames())
			{
				cmbxSerialPort.Items.Add(Port);
			}

			// Initialize data.
			tb_udpAddress.Text = Settings.Default.udpAddress;
			tb_udpPort.Text = Settings.Default.udpPort;

			cmbxSerialPort.Text = Settings.Default.serialPort;
			cmbxSerialBaudRate.Text = Settings.Default.serialBaud;
			cmbUSBPorts.Text = Settings.Default.usbPort;

			string connection = Settings.Default.connectionSelected;
			rbnEthernet.IsChecked = connection.Equals("UDP");
			rbnUSB.IsChecked = connection.Equals("USB");
			rbnSerial.IsChecked = connection.Equals("RS232");
		}

		/// <summary>
		/// Hides all three panels, then shows only the ones requested; set
		/// SerialShowBaudRateSelection before calling, because the serial height is read here.
		/// </summary>
		public void enableConnectionType(bool eth, bool serial, bool usb)
		{
			pnl_ethernet.Visibility = Visibility.Collapsed;
			pnl_serial.Visibility = Visibility.Collapsed;
			pnl_usb.Visibility = Visibility.Collapsed;

			if (eth)
				pnl_ethernet.Visibility = Visibility.Visible;

			if (serial)
			{
				pnl_serial.Visibility = Visibility.Visible;

				if (serialShowBaudRateSelection)
				{
					pnl_serial.Height = 74;
				}
				else
				{
					pnl_serial.Height = 40;
				}

			}

			if (usb)
				pnl_usb.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Connection error (Time out)
		/// </summary>
		private void connect_ConnectionError()
		{
			// Subscribed to every main connection built in btn_connect_Click, so it reports
			// time-outs for any transport.
			if (ShowErrors)
				KMessageBox.Show("Connection time out", "Error");
		}

		/// <summary>
		/// Data received.
		/// </summary>
		/// <param name="data">Data string array.</param>
		/// <param name="type">Type of command. VIDEO/AUDIO /TELVILOR/HANDSHAKE</param>
		/// <param name="kid">Message target (Telvilor ID)</param>
		private void protocol_dataReceived(string[] data, string type, int kid)
		{
			// Called on the connection's reader thread; Close must run on the dialog's own.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(new protocol_dataReceivedDelegate(protocol_dataReceived), data, type, kid);
				return;
			}

			Console.WriteLine("DATA " + data[0]);

			// Only Telvilor_2000 and the PLumens protocols subscribe to this handler; a HANDSHAKE
			// reply closes the dialog without setting DialogResult.
			if (type == "HANDSHAKE")
			{
				Close();
			}
		}

		/// <summary>
		/// Connect to remote device according to user selection.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_connect_Click(object sender, RoutedEventArgs e)
		{
			// Drops the connection from an earlier click so that a retry does not leave two open.
			if (connect != null)
				connect.Disconnect();



			ConnectionParams con_params;
			// Serial and USB share the parameter and connection types; USB takes its port from the
			// USB list and sets no baud here.
			if (rbnSerial.IsChecked == true || rbnUSB.IsChecked == true)
			{

				ConnectionParamSerial sparams = new ConnectionParamSerial();

				if (rbnUSB.IsChecked == true)
				{
					if (cmbUSBPorts.Text == _NOUSB)
					{
						KMessageBox.Show("No USB devices were found.", "Error");
						return;
					}
					sparams.Port = cmbUSBPorts.Text;
					sparams.connection_type = KComm.Parameters.CONNECTION_TYPE.USB;

				}
				else
				{

					sparams.Port = cmbxSerialPort.Text;
					try
					{
						sparams.baud = int.Parse(cmbxSerialBaudRate.Text);
					}
					catch
					{
						// A baud rate that is empty or not a number falls back to 115200.
						sparams.baud = 115200;
					};
					sparams.connection_type = KComm.Parameters.CONNECTION_TYPE.RS232;
				}

				con_params = sparams;


				ConnectionSerial sc = new ConnectionSerial();
				sc.ConnectionError += new Connection.ConnectionErrorHandler(connect_ConnectionError);
				connect = sc;

				if (rbnSerial.IsChecked == true)
				{
					// Runs only for RS232, with the chosen port name, before any parameters are
					// added.
					sc.swithToP3k(sparams.Port);
				}

			}
			else
				if (IsUDP)
				{

					ConnectionParamsUDP cpu = new ConnectionParamsUDP();
					string ipAddress = tb_udpAddress.Text;
					// An address has nothing to fall back to, so a bad one is shown and nothing is sent.
					if (!IPAddress.TryParse(ipAddress, out cpu.ipAddress))
					{
						KMessageBox.Show("The IP address is not valid.", "Error");
						return;
					}

					try
					{
						cpu.port = int.Parse(tb_udpPort.Text);
					}
					catch
					{
						// A port that is empty or not a number falls back to 50000.
						cpu.port = 50000;
					};
					cpu.connection_type = KComm.Parameters.CONNECTION_TYPE.UDP;

					con_params = cpu;


					ConnectionUDP cu = new ConnectionUDP();
					cu.ConnectionError += new Connection.ConnectionErrorHandler(connect_ConnectionError);
					connect = cu;
				}
				else
				{
					ConnectionParamsTCP cpu = new ConnectionParamsTCP();
					string ipAddress = tb_udpAddress.Text;
					if (!IPAddress.TryParse(ipAddress, out cpu.ipAddress))
					{
						KMessageBox.Show("The IP address is not valid.", "Error");
						return;
					}

					try
					{
						cpu.port = int.Parse(tb_udpPort.Text);
					}
					catch
					{
						cpu.port = 50000;
					};
					cpu.connection_type = KComm.Parameters.CONNECTION_TYPE.UDP;

					con_params = cpu;


					ConnectionTCP cu = new ConnectionTCP();
					cu.ConnectionError += new Connection.ConnectionErrorHandler(connect_ConnectionError);
					connect = cu;
				}

			// Any protocol value not listed leaves connect.protocol unassigned.
			switch (protocol)
			{
				case ProtocolName.Telvilor_3000:

					Protocol3000 p30 = new Protocol3000();
					connect.protocol = p30;
					break;

				case ProtocolName.Telvilor_GIL:

					ProtocolLuments pl = new ProtocolLuments();
					connect.protocol = pl;
					break;

				case ProtocolName.Telvilor_2000:

					Protocol2000 p20 = new Protocol2000();
					p20.dataReceived += new Protocol2000.dataReceivedHandler(protocol_dataReceived);

					connect.protocol = p20;
					break;

				case ProtocolName.Telvilor_RFC:

					ProtocolRFC prfc = new ProtocolRFC();
					connect.protocol = prfc;
					break;

				case ProtocolName.Protocol_PLumensNative:

					PLumensNative pNat = new PLumensNative(ProtocolName.Protocol_PLumensNative);
					pNat.dataReceived += new PLumensNative.dataReceivedHandler(protocol_dataReceived);
					connect.protocol = pNat;

					// Example: with the baud selector hidden and 9600 in the box, the baud is
					// still set to 115200; with the selector shown, 9600 is kept.
					if (rbnSerial.IsChecked == true)
					{
						((ConnectionSerial)connect).DataEndByte = 62;
						if (!serialShowBaudRateSelection)
							((ConnectionParamSerial)con_params).baud = 115200;
					}
					break;


				case ProtocolName.Protocol_PLumensSA:

					PLumensNative pNatSA = new PLumensNative(ProtocolName.Protocol_PLumensSA);
					pNatSA.dataReceived += new PLumensNative.dataReceivedHandler(protocol_dataReceived);
					connect.protocol = pNatSA;


					if (rbnSerial.IsChecked == true)
					{
						// starting baud rate for pLumens Serial SA- devices is 9600.
						((ConnectionSerial)connect).DataEndByte = 62;
						((ConnectionParamSerial)con_params).baud = 9600;
					}
					break;
				default:
					break;

			}

			// Set for every transport before the parameters are handed to the main connection.
			con_params.hasReceiveThread = true;
			connect.addConnectionParams(con_params);



			try
			{

				// Telvilor_GIL needs a separate short-lived connection first, over the same transport
				// as the main one: it sends one command, waits 500 ms, then disconnects before the
				// main connection opens. On serial it runs at 9600 baud and then sets the shared
				// params to 115200 for the main connection.
				if (protocol == ProtocolName.Telvilor_GIL)
				{
					ConnectionParams con_params_enabling_serial;

					// This copies the reference, not the object, so the baud changes below also
					// change the params already given to connect.
					con_params_enabling_serial = con_params;

					Connection conn_for_enable;

					if (rbnSerial.IsChecked == true)
					{
						conn_for_enable = new ConnectionSerial();
						((ConnectionParamSerial)con_params_enabling_serial).baud = 9600;
					}
					else if (rbnUSB.IsChecked == true)
						conn_for_enable = new ConnectionSerial();
					else if (IsUDP)
						conn_for_enable = new ConnectionUDP();
					else
						conn_for_enable = new ConnectionTCP();


					conn_for_enable.addConnectionParams(con_params_enabling_serial);
					conn_for_enable.Connect();
					if (rbnSerial.IsChecked == true)
						((ConnectionSerial)conn_for_enable)._isConnected = true;
					Thread.Sleep(500);
					// sends "enable serial" command
					conn_for_enable.Send("Y 0 750 0\r");

					conn_for_enable.Disconnect();

					if (rbnSerial.IsChecked == true)
						((ConnectionParamSerial)con_params_enabling_serial).baud = 115200;
				}


				// For Telvilor_GIL this runs after the enable connection has been disconnected.
				connect.Connect();

				// If either check fails, no DialogResult is set and no message is shown, so the
				// dialog stays open for another try. An exception from Connect, ping or the login
				// is shown by the catch below.
				if (connect.ping() && connect.isConnected())
				{
					// Check if security is activated on the other side.
					if (connect.isSecure())
					{
						// The login dialog receives the open connection and reports the outcome
						// through passwordOk.
						LogInDialog login = new LogInDialog(connect);
						login.ShowDialog();

						if (!login.passwordOk)
						{
							KMessageBox.Show(this, "Security is activated on this device.", "Error", KMessageBox.KMessageBoxButton.OK, KMessageBox.KMessageBoxImage.ERROR);

							// When the dialog was opened with ShowDialog, setting DialogResult
							// closes it, so KDialog_Closed saves the settings.
							DialogResult = false;

						}
						else
						{
							DialogResult = true;
						}

					}
					else
					{
						DialogResult = true;
					}

				}

			}
			catch (Exception ex)
			{
				KMessageBox.Show(ex.Message);
			}


		}

		/// <summary>
		/// Close dialog without doing anything.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btn_cancel_Click(object sender, RoutedEventArgs e)
		{
			// Save properties.
			saveProperties();

			// Closing also raises KDialog_Closed, which saves the settings a second time.
			Close();
		}

		/// <summary>
		/// Makes the three radios exclusive; the sender must be one of them, or the cast fails.
		/// </summary>
		private void selectionChange_Click(object sender, EventArgs e)
		{
			rbnEthernet.IsChecked = false;
			rbnSerial.IsChecked = false;
			rbnUSB.IsChecked = false;

			((RadioButton)sender).IsChecked = true;
		}

		private void saveProperties()
		{
			Settings.Default.udpAddress = tb_udpAddress.Text;
			Settings.Default.udpPort = tb_udpPort.Text;
			Settings.Default.serialPort = cmbxSerialPort.Text;
			Settings.Default.usbPort = cmbUSBPorts.Text;
			// Ethernet is stored as "UDP" even when TCP is in use; any state without Ethernet or
			// USB checked is stored as "RS232".
			Settings.Default.connectionSelected = (rbnEthernet.IsChecked == true) ? "UDP" : (rbnUSB.IsChecked == true) ? "USB" : "RS232";
			// Save settings.
			Settings.Default.Save();
		}

		private void KDialog_Loaded(object sender, RoutedEventArgs e)
		{
			// TelvilorDevicesOnly is cleared after the constructor listed the USB ports, so they are
			// listed again, keeping the saved port.
			if (!TelvilorDevicesOnly)
			{
				string usbPort = cmbUSBPorts.Text;
				btnRefreshPorts_Click(this, null);
				cmbUSBPorts.Text = usbPort;
			}
			if (!string.IsNullOrEmpty(defaultPort))
				tb_udpPort.Text = defaultPort;
			if (!showEthernet)
			{
				pnl_ethernet.Visibility = Visibility.Collapsed;
				// Each hidden panel's own height is taken off the window, so hiding two panels
				// shrinks it by both heights.
				this.Height -= pnl_ethernet.Height;
			}
			if (!showUSB)
			{
				pnl_usb.Visibility = Visibility.Collapsed;
				this.Height -= pnl_usb.Height;
			}
			if (!showSerial)
			{
				pnl_serial.Visibility = Visibility.Collapsed;
				this.Height -= pnl_serial.Height;
			}

			// Convert.ToInt32 turns each flag into 1 or 0. For example, with only showUSB true the
			// sum is 0+1+0=1, so USB becomes the checked radio.
			if ((Convert.ToInt32(showEthernet) + Convert.ToInt32(showUSB) + Convert.ToInt32(showSerial)) == 1)
			{
				rbnEthernet.IsChecked = showEthernet;
				rbnSerial.IsChecked = showSerial;
				rbnUSB.IsChecked = showUSB;
			}
		}

		private void KDialog_Closed(object sender, EventArgs e)
		{
			saveProperties();
		}


		private void btnFactoryDefaultAddress_Click(object sender, RoutedEventArgs e)
		{
			// The port follows defaultPort when it is set, otherwise "50000", matching the
			// settings default.
			this.tb_udpAddress.Text = "192.168.1.39";
			if (string.IsNullOrEmpty(defaultPort))
				this.tb_udpPort.Text = "50000";
			else
				this.tb_udpPort.Text = defaultPort;
		}

		/// <summary>
		/// Uses the current TelvilorDevicesOnly value and leaves the first entry, or the
		/// placeholder, selected.
		/// </summary>
		private void btnRefreshPorts_Click(object sender, RoutedEventArgs e)
		{
			cmbUSBPorts.Items.Clear();

			List<string> devs = new List<string>();

			if (TelvilorDevicesOnly)
			{
				devs = SerialDevice.GetTelvilorSerialDevices();
			}
			else
			{
				devs = SerialDevice.GetGeneralSerialDevices();
			}

			foreach (string str in devs)
			{
				cmbUSBPorts.Items.Add(str);
			}

			if (cmbUSBPorts.Items.Count == 0)
			{
				cmbUSBPorts.Items.Add(_NOUSB);
			}

			cmbUSBPorts.Text = cmbUSBPorts.Items[0].ToString();
		}

		/// <summary>
		/// Shown as the only USB entry when the list is empty and compared against in
		/// btn_connect_Click.
		/// </summary>
		const string _NOUSB = "NO USB DEVICES";

		/// <summary>
		/// The setter only stores the flag; it takes effect at the next enableConnectionType call
		/// or Connect click.
		/// </summary>
		public bool SerialShowBaudRateSelection
		{
			get
			{
				return serialShowBaudRateSelection;
			}
			set
			{
				serialShowBaudRateSelection = value;

			}
		}
		/// <summary>
		/// Replaces the baud choices; the entries are strings, and Connect parses the box text with
		/// int.Parse.
		/// </summary>
		public void setBaudRatesList(string[] list)
		{
			cmbxSerialBaudRate.Items.Clear();

			for (int i = 0; i < list.Length; i++)
			{
				cmbxSerialBaudRate.Items.Add(list[i]);

			}
		}

		/// <summary>
		/// Unlike writing the field directly, the setter also updates the port box at once.
		/// </summary>
		public string DefaultPort
		{
			get
			{
				return defaultPort;
			}
			set
			{
				defaultPort = value;
				tb_udpPort.Text = defaultPort;
			}
		}

		/// <summary>
		/// Lets protocol_dataReceived queue itself on the dialog's dispatcher with the same three
		/// arguments.
		/// </summary>
		private delegate void protocol_dataReceivedDelegate(string[] data, string type, int kid);
	}
}
