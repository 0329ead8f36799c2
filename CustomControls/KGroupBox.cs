/*
 * A GroupBox that looks up a style by component resource key on construction and applies it.
 */
using System.Windows;
using System.Windows.Controls;
namespace CustomControls
{
    public class KGroupBox : GroupBox
    {
        public KGroupBox()
        {
            ComponentResourceKey resKey = new ComponentResourceKey(GetType(), "KGroupBoxStyle");
            Style = (Style)TryFindResource(resKey);

        }
    }
}
