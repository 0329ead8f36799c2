/*
 * Implements a modal message box with up to three buttons whose captions and result codes depend
 * on a chosen layout. The constructor picks an icon path, builds the window, and fills or hides
 * btn1 to btn3. The shared btn_Click handler then turns the pressed button into a
 * KMessageBoxResult stored in dialogResult and closes the window. The static Show overloads fill
 * in defaults and funnel into one method that constructs the box, shows it modally and returns
 * that stored result once the window closes.
 */
using System.Windows;







using System.Windows.Controls;



namespace CustomControls

{
    /// <summary>

    /// Interaction logic for KMessageBox.xaml

    /// </summary>

    public partial class KMessageBox : KDialog

    {

        /// <summary>
        /// Numbered like WPF's MessageBoxButton, with Custom added for caller-supplied captions; no
        /// member here takes the value 2.
        /// </summary>
        public enum KMessageBoxButton

        {

            OK = 0,

            OKCancel = 1,

            YesNoCancel = 3,

            YesNo = 4,

            Custom = 5

        }



        public enum KMessageBoxImage

        {

            EXCLAMATION,

            WARNING,

            INFORMATION,

            ASTERISK,

            QUESTION,

            STOP,

            ERROR,

            HAND

        }



        /// <summary>
        /// Numbered like WPF's MessageBoxResult for the standard answers; Custom1 to Custom3 name
        /// btn1 to btn3 rather than positions in the caller's caption array.
        /// </summary>
        public enum KMessageBoxResult

        {

            None = 0,

            OK = 1,

            Cancel = 2,

            Yes = 6,

            No = 7,

            Custom1 = 8,

            Custom2 = 9,

            Custom3 = 10

        }





        public KMessageBoxButton dialogType;

        /// <summary>
        /// Stays at its default, None, if the window closes without btn_Click running.
        /// </summary>
        public KMessageBoxResult dialogResult;





        public KMessageBox(string title, string message, KMessageBoxButton type, KMessageBoxImage icoType, string[] buttonsText)

        {

            // K_MESSAGE_DIALOG_IMAGE is a static value shared by every message box, so each
            // construction overwrites it. Only WARNING and ERROR set an image; every other icon
            // type, including the INFORMATION default used by Show, clears it to null.
            switch (icoType)

            {

                case KMessageBoxImage.WARNING:

                    KStyle.K_MESSAGE_DIALOG_IMAGE = "/CustomControls;component/Themes/Images/Warning_32x32.png";

                    break;

                case KMessageBoxImage.ERROR:

                    KStyle.K_MESSAGE_DIALOG_IMAGE = "/CustomControls;component/Themes/Images/Error_32x32.png";

                    break;

                default:

                    KStyle.K_MESSAGE_DIALOG_IMAGE = null;

                    break;

            }



            this.InitializeComponent();







            this.Title = title;

            this.txtBlockMessage.Text = message;



            dialogType = type;



            // Standard layouts fill buttons from btn3 backwards: OK uses only btn3, OKCancel and
            // YesNo use btn2 and btn3, and YesNoCancel uses all three. Hidden, unlike Collapsed,
            // still reserves each unused button's space.
            switch (dialogType)

            {

                case KMessageBoxButton.OK:

                    btn1.Visibility = System.Windows.Visibility.Hidden;

                    btn2.Visibility = System.Windows.Visibility.Hidden;



                    btn3.Content = "OK";

                    btn3.Focus();



                    break;



                case KMessageBoxButton.OKCancel:

                    btn1.Visibility = System.Windows.Visibility.Hidden;

                    btn2.Content = "OK";

                    btn2.Focus();

                    btn3.Content = "Cancel";



                    break;



                case KMessageBoxButton.YesNo:

                    btn1.Visibility = System.Windows.Visibility.Hidden;

                    btn2.Content = "Yes";

                    btn2.Focus();

                    btn3.Content = "No";



                    break;



                case KMessageBoxButton.YesNoCancel:

                    btn1.Content = "Yes";

                    btn1.Focus();

                    btn2.Content = "No";

                    btn3.Content = "Cancel";



                    break;



                case KMessageBoxButton.Custom:

                    // Captions are placed from btn3 backwards by array length in the same way. A
                    // null array, or one with zero or more than three entries, leaves all three
                    // buttons visible and their content untouched.
                    if (buttonsText != null)

                    {

                        if (buttonsText.Length == 1)

                        {

                            btn1.Visibility = System.Windows.Visibility.Hidden;

                            btn2.Visibility = System.Windows.Visibility.Hidden;

                            btn3.Content = buttonsText[0];

                        }

                        else if (buttonsText.Length == 2)

                        {

                            btn1.Visibility = System.Windows.Visibility.Hidden;

                            btn2.Content = buttonsText[0];

                            btn3.Content = buttonsText[1];

                        }

                        else if (buttonsText.Length == 3)

                        {

                            btn1.Content = buttonsText[0];

                            btn2.Content = buttonsText[1];

                            btn3.Content = buttonsText[2];

                        }

                    }

                    break;

            }

        }





        private void btn_Click(object sender, RoutedEventArgs e)

        {

            // Each layout maps only the buttons it shows; in the OK layout any button yields OK.
            if (dialogType == KMessageBoxButton.OK)

            {

                dialogResult = KMessageBoxResult.OK;

            }

            else if (dialogType == KMessageBoxButton.OKCancel)

            {

                if (sender == btn2) dialogResult = KMessageBoxResult.OK;

                else if (sender == btn3) dialogResult = KMessageBoxResult.Cancel;

            }

            else if (dialogType == KMessageBoxButton.YesNo)

            {

                if (sender == btn2) dialogResult = KMessageBoxResult.Yes;

                else if (sender == btn3) dialogResult = KMessageBoxResult.No;

            }

            else if (dialogType == KMessageBoxButton.YesNoCancel)

            {

                if (sender == btn1) dialogResult = KMessageBoxResult.Yes;

                else if (sender == btn2) dialogResult = KMessageBoxResult.No;

                else if (sender == btn3) dialogResult = KMessageBoxResult.Cancel;

            }

            else if (dialogType == KMessageBoxButton.Custom)

            {

                // The result names the button, not the caption index: with two captions the first
                // sits on btn2, so pressing it yields Custom2, and with one caption the result is
                // Custom3.
                if (sender == btn1) dialogResult = KMessageBoxResult.Custom1;

                else if (sender == btn2) dialogResult = KMessageBoxResult.Custom2;

                else if (sender == btn3) dialogResult = KMessageBoxResult.Custom3;

            }



            this.Close();

        }





        /// <summary>
        /// Indexes 0, 1 and 2 map to btn1, btn2 and btn3; any other value leaves focus unchanged.
        /// </summary>
        public void setButtonFocused(int buttonIndex)

        {

            if (buttonIndex == 0)

                btn1.Focus();

            else if (buttonIndex == 1)

                btn2.Focus();

            else if (buttonIndex == 2)

                btn3.Focus();

        }





        /// <summary>
        /// The shorter overloads default to no owner, an empty caption, the OK layout and the
        /// INFORMATION icon, which shows no image.
        /// </summary>
        public static KMessageBoxResult Show(string messageBoxText)

        {

            return Show(null, messageBoxText, "", KMessageBoxButton.OK, KMessageBoxImage.INFORMATION, null);

        }



        public static KMessageBoxResult Show(string messageBoxText, string caption)

        {

            return Show(null, messageBoxText, caption, KMessageBoxButton.OK, KMessageBoxImage.INFORMATION, null);

        }



        public static KMessageBoxResult Show(Window owner, string messageBoxText)

        {

            return Show(owner, messageBoxText, "", KMessageBoxButton.OK, KMessageBoxImage.INFORMATION, null);

        }





        public static KMessageBoxResult Show(string messageBoxText, string caption, KMessageBoxButton button)

        {

            return Show(null, messageBoxText, caption, button, KMessageBoxImage.INFORMATION, null);

        }



        public static KMessageBoxResult Show(Window owner, string messageBoxText, string caption)

        {

            return Show(owner, messageBoxText, caption, KMessageBoxButton.OK, KMessageBoxImage.INFORMATION, null);

        }



        public static KMessageBoxResult Show(string messageBoxText, string caption, KMessageBoxButton button, KMessageBoxImage icon)

        {

            return Show(null, messageBoxText, caption, button, icon, null);

        }



        public static KMessageBoxResult Show(Window owner, string messageBoxText, string caption, KMessageBoxButton button)

        {

            return Show(owner, messageBoxText, caption, button, KMessageBoxImage.INFORMATION, null);

        }



        public static KMessageBoxResult Show(Window owner, string messageBoxText, string caption, KMessageBoxButton button, KMessageBoxImage icon)

        {

            return Show(owner, messageBoxText, caption, button, icon, null);

        }



        public static KMessageBoxResult Show(Window owner, string messageBoxText, string caption, KMessageBoxButton button, KMessageBoxImage icon, string[] buttonsText)

        {

            // The caption becomes the window title and messageBoxText the body, matching the
            // constructor's title-then-message order.
            KMessageBox messageBox = new KMessageBox(caption, messageBoxText, button, icon, buttonsText);

            messageBox.Owner = owner;



            // ShowDialog blocks until the window closes, so dialogResult has already been set by
            // btn_Click when it is read; the window's own DialogResult is not used here.
            messageBox.ShowDialog();

            return messageBox.dialogResult;

        }

    }

}
