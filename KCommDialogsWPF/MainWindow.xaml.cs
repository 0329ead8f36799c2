using KComm;
using KComm.Connections;
using KComm.Protocols;
using KCommDialogsWPF.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace KCommDialogsWPF
{
	public partial class MainWindow : Window
	{
        /// <summary>
        /// Once loaded, this window opens the connection dialog over itself and, when a device is
        /// connected, that device's details with editing on.
        /// </summary>
        public MainWindow()
		{
			this.InitializeComponent();
			Loaded += delegate
			{
				ConnectionDlg connection = new ConnectionDlg();
				if (connection.ShowDialog(this) == true)
				{
					DeviceDetails details = new DeviceDetails();
					details.SetConnection(connection.connect);
					details.SetEditable(true);
					details.SetGroupIdsToPresent(new List<string> { "Unit Info", "Connectivity" });
					details.ShowDialog(this);
				}
			};
        }
    }
}
