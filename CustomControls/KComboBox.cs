/*
 * A ComboBox that looks up a style by component resource key when constructed and applies it.
 */
using System.Windows;
using System.Windows.Controls;
namespace CustomControls
{
    public class KComboBox : ComboBox
    {
        public KComboBox()
        {
            ComponentResourceKey resKey = new ComponentResourceKey(GetType(), "KComboBoxStyle");
            Style = (Style)TryFindResource(resKey);

        }
    }
}
