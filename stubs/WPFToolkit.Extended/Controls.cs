// Stand-in for the Extended WPF Toolkit (not served by NuGet here): only the types that
// KCheckListBox and KNumericUpDown derive from, each on the nearest WPF control so that it shows.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class CheckListBox : ListBox
    {
    }

    public class CheckListBoxItem : ListBoxItem
    {
    }

    public class DecimalUpDown : TextBox
    {
    }
}
