/*
 * Code-behind for the About dialog, a KDialog subclass. The OK button and the image both end the
 * dialog with a true result. Clicking a hyperlink passes its target URI to Process.Start. Pressing
 * on the text block lets the user drag the borderless window.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace CustomControls
{
    public partial class About : KDialog
    {
        public About()
        {
            InitializeComponent();
        }

        #region Event handlers
        private void KBtnOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult before Close gives a ShowDialog caller true; WPF throws if this
            // is set on a window that was not shown modally.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Click on a Hyperlink.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Hyperlink hyperlink = (Hyperlink)sender;
            string navigateUri = hyperlink.NavigateUri.ToString();

            Process.Start(new ProcessStartInfo(navigateUri));
            // Handling the event stops WPF from trying to navigate the link itself.
            e.Handled = true;
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button held, which this MouseLeftButtonDown handler
            // guarantees.
            DragMove();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DialogResult = true;
            Close();
        }
        #endregion
    }
}
