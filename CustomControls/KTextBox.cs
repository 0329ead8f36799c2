using System.Windows;
using System.Windows.Controls;

namespace CustomControls
{
    public class KTextBox : TextBox
    {
        /// <summary>
        /// TryFindResource yields null when the key is missing, so the text box keeps the default
        /// TextBox style.
        /// </summary>
        public KTextBox()
        {
            //In this class we load the KTextBox.Xaml in our Generic.xaml
            //With this logic we have a general Resource file to all similar controls.
            Style = (Style)TryFindResource(new ComponentResourceKey(GetType(), "KTextBoxStyle"));
        }
    }
}
