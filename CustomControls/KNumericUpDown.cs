/*
 * Subclasses DecimalUpDown without adding behavior, giving it its own type name.
 */
using Microsoft.Windows.Controls;

namespace CustomControls
{
    public class KNumericUpDown : DecimalUpDown
    {
        public KNumericUpDown()
        {

        }
    }
}
