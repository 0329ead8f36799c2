/*
 * A user control that stacks KPushLabel items in the rows of dataGrid, keeps them in an array and
 * acts as a single-selection list over them. createInputs rebuilds the rows and items from Count
 * and the size fields. A click on an item selects it, then is raised again as this control's event
 * with the item's zero-based index. The other get and set methods read or write one property of
 * the item at a zero-based index.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CustomControls
{
    public partial class KPushLabelList : UserControl
    {
        private KPushLabel[] inputs;
        /// <summary>
        /// Count and the size fields are read by createInputs, so a change shows only after it runs
        /// again. selectInput and getSelectedInput loop up to Count, so Count must not exceed the
        /// length of the built array.
        /// </summary>
        public int Count = 3;
        public int HeightSpace = 7;
        public int ControlHeight = 40;
        public int ControlWidth = 170;
        public bool HasOutArrow = true;
        public int OutArrowWidth = 50;

        public delegate void selectedClickHandler(object sender, int index);
        public delegate void selectedRightClickHandler(object sender, int index);

        public event selectedClickHandler selectedClick;
        public event selectedClickHandler selectedRightClick;

        public KPushLabelList()
        {
            InitializeComponent();

            // The constructor builds four items, overriding the field's initial 3.
            Count = 4;
            createInputs();

        }

        /// <summary>
        /// Clearing rows and children first makes a second call replace the old items instead of
        /// adding to them. Item i gets Index i, a displayed index of i+1 and label "Label i+1"; for
        /// example, i = 0 gives "1" and "Label 1".
        /// </summary>
        public void createInputs()
        {
            dataGrid.RowDefinitions.Clear();
            dataGrid.Children.Clear();
            int listHeight = 0;

            
            inputs = new KPushLabel[Count];
            for (int i = 0; i < Count; i++)
            {
                KPushLabel ic = new KPushLabel();
                ic.Index = i;
                ic.InputIndex = (i + 1).ToString();
                ic.InputLabel = "Label " + (i + 1);
                ic.selectedClick += new KPushLabel.selectedClickHandler(ic_selectedClick);
                ic.selectedRightClick += new KPushLabel.selectedClickHandler(ic_selectedRightClick);
                ic.Width = ControlWidth;
                ic.Height = ControlHeight;
                // The rows are auto-sized, so this bottom margin of HeightSpace is what spaces the
                // items apart.
                ic.Margin = new Thickness(5, 0, 5, HeightSpace);
                ic.HorizontalAlignment = HorizontalAlignment.Left;

                RowDefinition rd = new RowDefinition();
                rd.Height = GridLength.Auto;
                dataGrid.RowDefinitions.Add(rd);

                // Each item goes in its own row, so the items stack top to bottom in index order.
                Grid.SetRow(ic, i);
                
                dataGrid.Children.Add(ic);
                inputs[i] = ic;

                listHeight += (int)ic.Height + HeightSpace;
            }
        }
        
        /// <summary>
        /// Returns null for an index of Count or more; a negative index is not checked and makes
        /// the array access throw.
        /// </summary>
        public KPushLabel GetInput(int index)
        {
            if (index >= Count)
            {
                return null;
            }
            else
            {
                return inputs[index];
            }
        }

        /// <summary>
        /// Selection changes before the event is raised, so a handler calling getSelectedInput
        /// already sees this index.
        /// </summary>
        void ic_selectedClick(object sender, int index)
        {
            selectInput(index);

            if (selectedClick != null)
                selectedClick(this, index);
        }

        /// <summary>
        /// A right click is passed on without changing the selection.
        /// </summary>
        void ic_selectedRightClick(object sender, int index)
        {
            if (selectedRightClick != null)
                selectedRightClick(this, index);
        }

        /// <summary>
        /// Reports the built array's length, which can differ from Count if Count was changed
        /// without calling createInputs.
        /// </summary>
        public int getInputsCount()
        {
            return inputs.Length;
        }

        /// <summary>
        /// Every item is cleared first and then at most one is set, so an out-of-range index such
        /// as -1 leaves nothing selected. The out arrow is shown only when HasOutArrow is true.
        /// </summary>
        public void selectInput(int inputIndex)
        {
            if (inputs == null)
                return;

            for (int i = 0; i < Count; i++)
            {
                inputs[i].Selected = false;
                inputs[i].ShowOutArrow = false;
            }
            if (inputIndex >= 0 && inputIndex < Count)
            {
                inputs[inputIndex].Selected = true;

                if (HasOutArrow)
                    inputs[inputIndex].ShowOutArrow = true;

            }
        }

        /// <summary>
        /// Returns the first selected index, or -1 when none is selected.
        /// </summary>
        public int getSelectedInput()
        {
            for (int i = 0; i < Count; i++)
            {
                if (inputs[i].Selected)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// This and the accessors below do no bounds check; an index outside the array throws.
        /// </summary>
        public void setLabel(int index, string label)
        {
            inputs[index].InputLabel = label;
        }

        public string getLabel(int index)
        {
            return inputs[index].InputLabel;
        }

        public void setInfo(int index, string label)
        {
            inputs[index].InputInfo = label;
        }

        public string getInfo(int index)
        {
            return inputs[index].InputInfo;
        }

        public void setIndex(int index, string label)
        {
            inputs[index].InputIndex = label;
        }

        public string getIndex(int index)
        {
            return inputs[index].InputIndex;
        }
        public void setDefaultIcon(int index)
        {
            // A pack-style path to an image in this assembly's Themes/Images folder.
            inputs[index].Icon = "/CustomControls;component/Themes/Images/Telvilor.png";
        }

        public void setIcon(int index, string bmp)
        {
            inputs[index].Icon = bmp;
        }

        public void setSideIcon(int index, string bmp)
        {
            inputs[index].SideIcon = bmp;
        }

        public void showSideIcon(int index, bool show)
        {
            inputs[index].ShowSideIcon = show;
        }

        public void setSideIconSelected(int index, string bmp)
        {
            inputs[index].SelectedSideIcon = bmp;
        }

        public string getIcon(int index)
        {
            return inputs[index].Icon;
        }
        
    }
}
