/*
 * Shows a device's details as tables, one per group id, and lets editable values be written back
 * to the device. SetConnection, SetEditable and SetGroupIdsToPresent must be called before the
 * dialog loads, because KDialog_Loaded and PresentDetails read the fields they set. On load, a
 * one-shot timer fetches each group's details into generalDetails, and PresentDetails builds a
 * nested grid from them. Each value box and its button share one DeviceDetail through Tag and are
 * paired by row and column, which DetailChanged and SetChangedDetail use to find each other.
 */
using CustomControls;
using KComm.Connections;
using KComm.Protocols;
using KCommDialogsWPF.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace KCommDialogsWPF.Dialogs
{
    /// <summary>
    /// Interaction logic for DeviceDetails.xaml
    /// </summary>
    public partial class DeviceDetails : CustomControls.KDialog
    {
        /// <summary>
        /// Group names to fetch and show; if it is still empty at load, it becomes just "Unit
        /// Info".
        /// </summary>
        private List<string> groupIds = new List<string>();
        /// <summary>
        /// Left null, the dialog loads without fetching anything.
        /// </summary>
        KComm.Connections.Connection connect;
        private List<List<DeviceDetail>> generalDetails = new List<List<DeviceDetail>>();
        /// <summary>
        /// A value box and its button are active only when this and the detail's own Editable flag
        /// are both true.
        /// </summary>
        bool enableEdit = false;

        /// <summary>
        /// Runs once per load, and its tick does the fetching on the UI thread.
        /// </summary>
        System.Windows.Threading.DispatcherTimer begintimer = new System.Windows.Threading.DispatcherTimer();
        public DeviceDetails()
        {
            InitializeComponent();
            // The animation is started here and stopped only at the end of PresentDetails. If
            // there is no connection, Loaded returns early and nothing stops it from this dialog.
            BeginLoadingAnimation(100, 7000);
        }

        public void SetEditable(bool edit)
        {
            enableEdit = edit;
        }
        public void SetConnection(KComm.Connections.Connection conn)
        {
            connect = conn;
        }

        /// <summary>
        /// Copies the names into this dialog's own list, replacing any earlier ones, so later
        /// changes to the caller's list are not seen; a null list throws in the loop.
        /// </summary>
        public void SetGroupIdsToPresent(List<string> ids)
        {
            groupIds.Clear();
            foreach (string id in ids)
                groupIds.Add(id);
        }

        private void KDialog_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (connect == null)
                return;

            if (groupIds.Count == 0)
                groupIds.Add("Unit Info");

            // The one-second delay lets the dialog appear before the fetch in beginTimer_Tick
            // runs.
            begintimer.Interval = new TimeSpan(0, 0, 0, 1);
            begintimer.Tick += new EventHandler(beginTimer_Tick);
            begintimer.Start();
        }

        private void beginTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the tick run only once per start.
            begintimer.Stop();
            List<DeviceDetail> generalList;
            foreach (string id in groupIds)
            {
                generalList = new List<DeviceDetail>();
                // Each group gets a fresh list, which the connection fills through ref.
                connect.retrieveDeviceDetailsByGroupID(ref generalList, id);
                // generalDetails[i] holds the details for groupIds[i]. PresentDetails depends on
                // this index pairing for the group titles.
                generalDetails.Add(generalList);
            }

            PresentDetails();
        }

        private void PresentDetails()
        {
            // The table stays hidden while it is rebuilt and is shown again just before the
            // animation stops.
            tableDetails.Visibility = System.Windows.Visibility.Hidden;
            tableDetails.Height = double.NaN; //auto size, like height="auto"
            
            tableDetails.RowDefinitions.Clear();
            tableDetails.ColumnDefinitions.Clear();

            tableDetails.ColumnDefinitions.Add(new ColumnDefinition()); //colpos 0

            RowDefinition newRow = new RowDefinition();
            newRow.Height = GridLength.Auto;
            tableDetails.RowDefinitions.Add(newRow); //rowpos 0

            //Create TableGrid Per group
            Grid tableGroup = new Grid();
            // Outer one-column grid that holds one inner grid per group. Each group is placed at
            // the current row count and then a row is added, so the first group lands in row 1 and
            // row 0 stays empty.
            tableGroup.ColumnDefinitions.Add(new ColumnDefinition()); //colpos 0
            newRow = new RowDefinition();
            newRow.Height = GridLength.Auto;
            tableGroup.RowDefinitions.Add(newRow); //rowpos 0

            // groupIds[gpid] is always in range here, because generalDetails has one entry per
            // name in groupIds.
            for (int gpid = 0; gpid < generalDetails.Count; gpid++)
            {
                //grid per group
                Grid tableDetailsGroup = new Grid();

                //create columns
                ColumnDefinition newColumn = new ColumnDefinition();
                // Columns hold name, value box and "Set Value" button, in that order; the lookups
                // in the two handlers rely on the box sitting one column left of its button.
                newColumn.Width = new GridLength(140);
                tableDetailsGroup.ColumnDefinitions.Add(newColumn); //col 0
                newColumn = new ColumnDefinition();
                newColumn.Width = new GridLength(150);
                tableDetailsGroup.ColumnDefinitions.Add(newColumn); //col 1
                newColumn = new ColumnDefinition();
                newColumn.Width = new GridLength(150);
                tableDetailsGroup.ColumnDefinitions.Add(newColumn); //col 2

                //create rows
                newRow = new RowDefinition();
                newRow.Height = GridLength.Auto;
                tableDetailsGroup.RowDefinitions.Add(newRow); //row 0

                //Group Name 
                CustomControls.KLabel temp = new CustomControls.KLabel();
                temp.Content = groupIds[gpid];
                temp.Height = 45;
                temp.Width = 130;
                temp.HorizontalAlignment = HorizontalAlignment.Left;
                temp.FontSize = 14; //14
                temp.FontWeight = FontWeights.Bold;
                // The group title spans all three columns.
                Grid.SetColumnSpan(temp, 3); //span 3 column the control
                Grid.SetRow(temp, tableDetailsGroup.RowDefinitions.Count);
                tableDetailsGroup.Children.Add(temp);

                newRow = new RowDefinition();
                newRow.Height = GridLength.Auto;
                tableDetailsGroup.RowDefinitions.Add(newRow); //row 1

                //table header
                TextBlock temp2 = new TextBlock();
                temp2.Text = "Property";
                temp2.Height = 33;
                temp2.HorizontalAlignment = HorizontalAlignment.Left;
                temp2.Foreground = new SolidColorBrush(Colors.DarkGray);
                temp2.FontSize = 12;
                temp2.TextDecorations = TextDecorations.Underline;
                temp2.Margin = new Thickness(10, 0, 0, 0);
                Grid.SetColumn(temp2, 0);
                Grid.SetRow(temp2, tableDetailsGroup.RowDefinitions.Count);
                tableDetailsGroup.Children.Add(temp2);

                temp2 = new TextBlock();
                temp2.Text = "Value";
                temp2.Height = 33;
                temp2.HorizontalAlignment = HorizontalAlignment.Left;
                temp2.Foreground = new SolidColorBrush(Colors.DarkGray);
                temp2.FontSize = 12;
                temp2.TextDecorations = TextDecorations.Underline;
                Grid.SetColumn(temp2, 1);
                Grid.SetRow(temp2, tableDetailsGroup.RowDefinitions.Count);
                tableDetailsGroup.Children.Add(temp2);

                newRow = new RowDefinition();
                newRow.Height = GridLength.Auto;
                tableDetailsGroup.RowDefinitions.Add(newRow); //row 2


                //table rows
                foreach (DeviceDetail detail in generalDetails[gpid])
                {
                    // Details with an empty value, or with "ERR" in it, get no row, so they can't
                    // be seen or edited.
                    if (!string.IsNullOrEmpty(detail.Value) && !detail.Value.Contains("ERR"))
                    {
                        newRow = new RowDefinition();
                        newRow.Height = GridLength.Auto;
                        // Each element is placed at the row count at that moment, one past the
                        // last defined row, and the next row added makes that index real.
                        tableDetailsGroup.RowDefinitions.Add(newRow); //row 3++

                        Label name = new Label();
                        name.Content = detail.Name;   //Name
                        name.Width = 120;
                        name.HorizontalAlignment = HorizontalAlignment.Left;
                        name.VerticalAlignment = VerticalAlignment.Center;
                        name.FontSize = 12;
                        name.Margin = new Thickness(10, 0, 0, 0);
                        Grid.SetColumn(name, 0);
                        Grid.SetRow(name, tableDetailsGroup.RowDefinitions.Count);
                        tableDetailsGroup.Children.Add(name);

                        KTextBox value = new KTextBox();
                        value.Width = 120;
                        value.Height = 23;
                        // The box and the button hold the same DeviceDetail object, so a value set
                        // through the button changes the object in generalDetails.
                        value.Tag = detail;
                        value.Text = detail.Value;  //value
                        value.IsEnabled = detail.Editable && enableEdit;
                        // The handler is attached after Text is set, so filling in the value does
                        // not enable the button.
                        value.TextChanged += new TextChangedEventHandler(DetailChanged);
                        value.HorizontalAlignment = HorizontalAlignment.Left;
                        Grid.SetColumn(value, 1);
                        Grid.SetRow(value, tableDetailsGroup.RowDefinitions.Count);
                        tableDetailsGroup.Children.Add(value);

                        KButton button = new KButton();
                        button.Width = 75;
                        button.Tag = detail;
                        button.Margin = new Thickness(5);
                        button.Content = "Set Value";
                        // Hidden, not Collapsed, keeps the column's space for rows that can't be
                        // edited.
                        button.Visibility = detail.Editable && enableEdit ? Visibility.Visible : Visibility.Hidden;
                        button.HorizontalAlignment = HorizontalAlignment.Left;
                        // Starts disabled; DetailChanged enables it on the first edit of its box.
                        button.IsEnabled = false;
                        button.Click += SetChangedDetail;
                        Grid.SetColumn(button, 2);
                        Grid.SetRow(button, tableDetailsGroup.RowDefinitions.Count);
                        tableDetailsGroup.Children.Add(button);
                    }
                }

                // This Auto row makes the last detail's row index real, and the 30-pixel row after
                // it spaces the groups apart.
                newRow = new RowDefinition();
                newRow.Height = GridLength.Auto;
                tableDetailsGroup.RowDefinitions.Add(newRow);

                newRow = new RowDefinition();
                newRow.Height = new GridLength(30);
                tableDetailsGroup.RowDefinitions.Add(newRow);

                Grid.SetColumn(tableDetailsGroup, 0);
                Grid.SetRow(tableDetailsGroup, tableGroup.RowDefinitions.Count);
                tableGroup.Children.Add(tableDetailsGroup);

                newRow = new RowDefinition();
                newRow.Height = GridLength.Auto;
                tableGroup.RowDefinitions.Add(newRow);   //Add Table to group
            }

            Grid.SetColumn(tableGroup, 0);
            Grid.SetRow(tableGroup, 0);
            tableDetails.Children.Add(tableGroup);

            tableDetails.Visibility = System.Windows.Visibility.Visible;
            // Stops the animation started in the constructor.
            EndLoadingAnimation();
        }

        void SetChangedDetail(object sender, EventArgs e)
        {
            // Finds the value box in the same row, one column to the left, in the same inner grid;
            // First throws if no element is there.
            Control button = (Control)sender;
            Grid tableRow = (Grid)button.Parent; //get the row grid
            int buttonRow = Grid.GetRow(button); //grab current row
            int textBoxColumn = Grid.GetColumn(button) - 1; //get the column of the target textbox
            KTextBox currTextbox = (KTextBox)tableRow.Children.Cast<UIElement>().First(c => Grid.GetRow(c) == buttonRow && Grid.GetColumn(c) == textBoxColumn);
            DeviceDetail detail = (DeviceDetail)currTextbox.Tag;

            if (KMessageBox.KMessageBoxResult.Yes == KMessageBox.Show(this,
                "This will set the new value to the device, are you sure?", "Warning!", KMessageBox.KMessageBoxButton.YesNo, KMessageBox.KMessageBoxImage.WARNING))
            {
                // The shared DeviceDetail takes the edited text only once the user confirms.
                detail.Value = currTextbox.Text;
                // The device's reply text is used only for the success check below.
                string msg = connect.setDeviceDetail(detail);
                // Success means the device's reply contains the new text; every reply contains an
                // empty one, so an empty new value can't show a success.
                if (currTextbox.Text.Length > 0 && msg.Contains(currTextbox.Text))
                {
                    KMessageBox.Show("Change set successfully.");
                    // After a successful change in the "Connectivity" group, the user is also told
                    // to reconnect.
                    if (detail.GroupId.Equals("Connectivity"))
                    {
                        KMessageBox.Show("Please reconnect to device with new settings.");
                        return;
                    }
                }
                else
                {
                    // detail.Value already holds the new text here, even though the reply did not
                    // confirm it.
                    KMessageBox.Show("Failed to set the change.");
                }
            }
        }

        void DetailChanged(object sender, TextChangedEventArgs e)
        {
            // Finds the button in the same row, one column to the right of the edited box, and
            // enables it. Once enabled, it stays enabled after a set.
            Control textbox = (Control)sender;
            Grid tableRow = (Grid)textbox.Parent; //get the row grid
            int textRow = Grid.GetRow(textbox); //grab current row
            int textColumn = Grid.GetColumn(textbox) + 1; //get the column of the target button
            KButton button = (KButton)tableRow.Children.Cast<UIElement>().First(c => Grid.GetRow(c) == textRow && Grid.GetColumn(c) == textColumn);            

            button.IsEnabled = true;
        }

        private void closeButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
