/*
 * Declares two subclasses of the toolkit's CheckListBox and CheckListBoxItem that add no behaviour
 * of their own.
 */
using Microsoft.Windows.Controls;
using System.Windows;

namespace CustomControls
{
    public class KCheckListBox : CheckListBox
    {
        public KCheckListBox()
        {
        }
      
    }

    public class KCheckListBoxItem : CheckListBoxItem
    {
        public KCheckListBoxItem()
        {
        }
    }
}
