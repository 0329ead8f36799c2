/*
 * Logs in to a device by sending a LOGIN command with the chosen mode and the typed password. On
 * an "OK" reply, the dialog keeps the password, sets passwordOk and closes. Otherwise it shows the
 * error label and stays open. Closing through the close button leaves passwordOk false.
 */
using KComm.Connections;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace KCommDialogsWPF.Dialogs
{
    /// <summary>
    /// Interaction logic for LogInDialog.xaml
    /// </summary>
    public partial class LogInDialog : CustomControls.KDialog
    {
        /// <summary>
        /// The connection passed in by the caller; the LOGIN command is sent over it.
        /// </summary>
        public KComm.Connections.Connection currentConnection;
        /// <summary>
        /// Set only after a successful login.
        /// </summary>
        public string password = "";
        public bool passwordOk = false;

        public LogInDialog(KComm.Connections.Connection connection)
        {
            currentConnection = connection;
            InitializeComponent();
            lb_passError.Visibility = System.Windows.Visibility.Hidden;
        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            passwordOk = false;
            this.Close();
        }

        private void btn_login_Click(object sender, RoutedEventArgs e)
        {
            passwordOk = false;
            // "user" if that radio button is checked, otherwise "admin".
            string mode =   rb_user.IsChecked == true ? "user" : "admin";
            string pass = tb_pass.Text;

            string[] parameters = { mode, pass };
            string result = currentConnection.SendCommandWaitResponse("LOGIN", parameters, false, false);
            // Any reply containing "OK" counts as a successful login.
            if (result.Contains("OK"))
            {
                password = pass;
                passwordOk = true;
                this.Close();
            }
            else
            {
                lb_passError.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
