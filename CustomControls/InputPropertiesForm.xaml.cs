/*
 * Backs a dialog that edits a label text and picks an image, either from a fixed list of packaged
 * icons or from a file on disk. The label is copied into the edit box when the window loads and
 * copied back only when Save is pressed. The chosen image is held as a pack URI or file path
 * string in the ImageSource dependency property, which callers can bind to or read after the
 * dialog closes.
 */
using System.Windows;



using System.Windows.Input;

using System.Windows.Media;








namespace CustomControls

{
    /// <summary>

    /// Interaction logic for InputPropertiesForm.xaml

    ///

    /// </summary>

	

	



    public partial class InputPropertiesForm : KDialog

    {



        public string ImageSource

        {

            get { return (string)GetValue(ImageSourceProperty); }

            set { SetValue(ImageSourceProperty, value); }

        }



        /// <summary>
        /// Pack URIs of the icons offered in listViewIcons, looked up from the list's selected
        /// index.
        /// </summary>
        public static string[] images = new string[]{   "/CustomControls;component/Themes/Images/Telvilor.png", 

														"/CustomControls;component/Themes/Images/Camera.png", 

														"/CustomControls;component/Themes/Images/DVD.png", 

														"/CustomControls;component/Themes/Images/Mobile.png", 

														"/CustomControls;component/Themes/Images/Music.png", 

														"/CustomControls;component/Themes/Images/PC.png", 

														"/CustomControls;component/Themes/Images/Tablet.png"};

														

		public static string[] imagesShort = new string[]{ "Telvilor", "Camera", "DVD", "Mobile", "Music", "PC", "Tablet"};									

		



        // Using a DependencyProperty as the backing store for ImageSource.  This enables animation, styling, binding, etc...

        public static readonly DependencyProperty ImageSourceProperty =

            DependencyProperty.Register("ImageSource", typeof(string), typeof(InputPropertiesForm));



        /// <summary>
        /// Holds the label between dialog sessions. Cancel leaves it unchanged, so reading
        /// InputLabel after a cancelled dialog gives the previous value, which starts as "Label 1".
        /// </summary>
        private string inputLabel = "Label 1";



        public string InputLabel

        {

            get { return inputLabel; }

            set { inputLabel = value; }

        }





        private void inputWindow_Loaded(object sender, RoutedEventArgs e)

        {

            kEditLabel.Text = inputLabel;

        }



        public InputPropertiesForm()

        {

            this.InitializeComponent();

        }



        private void kBtnCancel_Click(object sender, RoutedEventArgs e)

        {

            this.DialogResult = false;

            this.Close();

        }



        private void kbtnSave_Click(object sender, RoutedEventArgs e)

        {

            inputLabel = kEditLabel.Text;

            this.DialogResult = true;

            this.Close();

        }


        private void listViewIcons_SelectionChanged(object sender, RoutedEventArgs e)

        {

            // A selection change that clears the selection leaves ImageSource as it was.
            if (listViewIcons.SelectedItems.Count == 0)

            {

                return;

            }



            int indexIcon = listViewIcons.SelectedIndex;



            if ((indexIcon < 0) || (indexIcon >= images.Length))

            {

                return;

            }

            this.ImageSource = images[indexIcon + 1];

        }



        private void btnFromFile_Click(object sender, RoutedEventArgs e)

        {



            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            dlg.Filter = "Image Files(*.BMP;*.JPEG;*.GIF;*.PNG;*.TIF;*.ICO)|*.BMP;" +

                           "*.JPEG;*.GIF;*.PNG;*.TIF;*.ICO" +

                           "|All files (*.*)|*.* ";



            // FilterIndex is 1-based, so this preselects the image filter rather than All files.
            dlg.FilterIndex = 1;

            dlg.RestoreDirectory = true;



            // ShowDialog returns a nullable bool, and only an explicit true replaces the image, so
            // cancelling the file dialog keeps the previous source.
            if (dlg.ShowDialog() == true)

            {

                ImageSource = dlg.FileName;

            }

        }

    }

}
