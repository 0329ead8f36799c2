using KComm;
using KComm.Connections;
using KComm.Protocols;
using System.Windows;
using System.Windows.Controls;


namespace KCommDialogsWPF
{
	public partial class MainWindow : Window
	{
        /// <summary>
        /// This window holds only a label and has no logic of its own.
        /// </summary>
        public MainWindow()
		{
			this.InitializeComponent();
        }
    }
}
