using System.Windows;
using System.Windows.Controls;


namespace CustomControls
{
    public class KMenu : Menu
    {
        public KMenu()
        {
            // Style resolved from the theme by this key; if it is not found, the Style set is
            // null.
            ComponentResourceKey resKey = new ComponentResourceKey(GetType(), "KMenuStyle");
            Style = (Style)TryFindResource(resKey);

        }
    }
}
