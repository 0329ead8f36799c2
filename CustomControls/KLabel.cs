using System.Windows;
using System.Windows.Controls;

namespace CustomControls
{
    public class KLabel : Label
    {
        /// <summary>
        /// TryFindResource yields null when the key is missing, so the label falls back to the
        /// default Label style without throwing.
        /// </summary>
        public KLabel()
        {
            //In this class we load the KLabel.Xaml in our Generic.xaml
            //With this logic we have a general Resource file to all similar controls.
            Style = (Style)TryFindResource(new ComponentResourceKey(GetType(), "KLabelStyle"));
        }
    }
}
