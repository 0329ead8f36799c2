/*
 * Applies the resource keyed by its runtime type and "MyKSlider" as the Style during construction.
 */
using System.Windows.Controls;

namespace CustomControls
{
    public class KSlider : Slider
    {
        public KSlider() 
        {
            Style = (System.Windows.Style)TryFindResource(new System.Windows.ComponentResourceKey(GetType(), "MyKSlider"));
        }
    }
}
