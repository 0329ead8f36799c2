/*
 * Implements a clickable label whose background brush, text brush and side icon are recomputed
 * from two flags: whether it is selected and whether the mouse is over it. Mouse enter and leave
 * update a private hover flag, and mouse button releases raise events that carry the label's
 * Index. A change of Selected, a template application and each of these mouse events all end in
 * refreshColors. The remaining string and flag properties only hold values for a template to bind
 * to.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace CustomControls
{
    public class KPushLabel : System.Windows.Controls.UserControl
    {
        #region Properties
        public static readonly DependencyProperty BackgroundColorProperty;
        public static readonly DependencyProperty TextColorProperty;
        public static readonly DependencyProperty IndexProperty;
        public static readonly DependencyProperty SelectedProperty;
        public static readonly DependencyProperty ShowIconProperty;
        public static readonly DependencyProperty ShowOutArrowProperty;
        public static readonly DependencyProperty ShowSideIconProperty;
        public static readonly DependencyProperty IconProperty;
        public static readonly DependencyProperty SideIconProperty;
        public static readonly DependencyProperty CurrentSideIconProperty;
        public static readonly DependencyProperty SelectedSideIconProperty;

        public static readonly DependencyProperty InputLabelProperty;
        
        public static readonly DependencyProperty InputInfoProperty;
        public static readonly DependencyProperty InputIndexProperty;
     
        /// <summary>
        /// Hover state is set by OnMouseEnter, cleared by OnMouseLeave, and read only by
        /// refreshColors.
        /// </summary>
        private Boolean _mouseOver = false;
        #endregion 

        #region Constructor 
        static KPushLabel()
        {
            BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(SolidColorBrush), typeof(KPushLabel));
            TextColorProperty = DependencyProperty.Register("TextColor", typeof(SolidColorBrush), typeof(KPushLabel));
            IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(KPushLabel));
            // Selected is the only property with a change callback, so setting it from code or a
            // binding repaints the label at once. The other properties have no callbacks, so
            // changing SideIcon or SelectedSideIcon does not update CurrentSideIcon until the next
            // refresh.
            SelectedProperty = DependencyProperty.Register("Selected", typeof(Boolean), typeof(KPushLabel), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnSelectedChanged)));
            ShowIconProperty = DependencyProperty.Register("ShowIcon", typeof(Boolean), typeof(KPushLabel));
            ShowOutArrowProperty = DependencyProperty.Register("ShowOutArrow", typeof(Boolean), typeof(KPushLabel));
            ShowSideIconProperty = DependencyProperty.Register("ShowSideIcon", typeof(Boolean), typeof(KPushLabel));
            IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(KPushLabel));
            SideIconProperty = DependencyProperty.Register("SideIcon", typeof(string), typeof(KPushLabel));
            CurrentSideIconProperty = DependencyProperty.Register("CurrentSideIcon", typeof(string), typeof(KPushLabel));
            SelectedSideIconProperty = DependencyProperty.Register("SelectedSideIcon", typeof(string), typeof(KPushLabel));
            InputLabelProperty = DependencyProperty.Register("InputLabel", typeof(string), typeof(KPushLabel));            
            InputInfoProperty = DependencyProperty.Register("InputInfo", typeof(string), typeof(KPushLabel));
            InputIndexProperty = DependencyProperty.Register("InputIndex", typeof(string), typeof(KPushLabel));
            // Points the default style lookup at this type, so a style keyed by KPushLabel
            // supplies the template instead of the UserControl default.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(KPushLabel), new FrameworkPropertyMetadata(typeof(KPushLabel)));
        }
        #endregion Constructor 

        #region Event Handling
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Before the first refresh, BackgroundColor and TextColor are null because their
            // properties have no default; this call gives the template brushes as soon as it is
            // applied.
            refreshColors();
        }

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Handlers receive this label and its Index. The refresh runs after them, so the
            // colors match whatever state the handlers left, even when they change nothing that
            // fires OnSelectedChanged.
            if (selectedClick != null)            
                selectedClick(this, Index);            
            refreshColors();
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // Raised the same way as the left click, with Index as the argument; nothing is raised
            // when there are no subscribers.
            if (selectedRightClick != null)
                selectedRightClick(this, Index);
            refreshColors();
        }
    
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // The flag is set before refreshing so that the hover branch of refreshColors is taken
            // immediately.
            _mouseOver = true;
            refreshColors();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            _mouseOver = false;
            refreshColors();
        }
        #endregion Event Handling

        #region Functions

        /// <summary>
        /// Picks brushes from four cases. Hover and selected gives KStyle.K_STYE_BUTTON_OVER with
        /// white text, and hover alone gives silver with black text. Selected alone gives
        /// KStyle.K_STYE_BUTTON_NORMAL with white text, and neither gives white with black text.
        /// New brush objects are created on every call.
        /// </summary>
        public void refreshColors() 
        {
            if (_mouseOver)
            {
                if (Selected)
                {
                    BackgroundColor = new SolidColorBrush(KStyle.K_STYE_BUTTON_OVER);
                    TextColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                }
                else 
                {
                    BackgroundColor = new SolidColorBrush(System.Windows.Media.Colors.Silver);
                    TextColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
                }
            }
            else if (Selected)
            {
                BackgroundColor = new SolidColorBrush(KStyle.K_STYE_BUTTON_NORMAL);
                TextColor = new SolidColorBrush(System.Windows.Media.Colors.White);
            }
            else
            {
                BackgroundColor = new SolidColorBrush(System.Windows.Media.Colors.White);
                TextColor = new SolidColorBrush(System.Windows.Media.Colors.Black);
            }

            // CurrentSideIcon is replaced only by a non-empty source string. For example,
            // selecting a label whose SelectedSideIcon is null or empty leaves CurrentSideIcon
            // holding the earlier SideIcon value.
            if (Selected)
            {
                if (SelectedSideIcon != null && SelectedSideIcon.Length > 0)
                    CurrentSideIcon = SelectedSideIcon;
            }
            else
            {
                if (SideIcon != null && SideIcon.Length > 0)
                    CurrentSideIcon = SideIcon;
            }
        }

        #endregion Functions

        #region Events
        public delegate void selectedClickHandler(object sender, int index);
        public event selectedClickHandler selectedClick;

        public delegate void selectedRightClickHandler(object sender, int index);
        public event selectedClickHandler selectedRightClick;
        #endregion Events

        #region Property Wrappers
        public SolidColorBrush BackgroundColor
        {
            get { return (SolidColorBrush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public SolidColorBrush TextColor
        {
            get { return (SolidColorBrush)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Index is read here only as the argument to the click events. Its default is 0, so labels
        /// need distinct values set before handlers can tell them apart.
        /// </summary>
        public int Index
        {
            get { return (int)GetValue(IndexProperty); }
            set { SetValue(IndexProperty, value); }
        }

        public Boolean Selected
        {
            get { return (Boolean)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        public Boolean ShowOutArrow
        {
            get { return (Boolean)GetValue(ShowOutArrowProperty); }
            set { SetValue(ShowOutArrowProperty, value); }
        }

        public Boolean ShowIcon
        {
            get { return (Boolean)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }
        
        public Boolean ShowSideIcon
        {
            get { return (Boolean)GetValue(ShowSideIconProperty); }
            set { SetValue(ShowSideIconProperty, value); }
        }

        public String Icon
        {
            get { return (String)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// Set by refreshColors from SideIcon or SelectedSideIcon; a value assigned directly is
        /// overwritten on the next refresh if the matching source is non-empty.
        /// </summary>
        public String CurrentSideIcon
        {
            get { return (String)GetValue(CurrentSideIconProperty); }
            set { SetValue(CurrentSideIconProperty, value); }
        }

        public String SideIcon
        {
            get { return (String)GetValue(SideIconProperty); }
            set { SetValue(SideIconProperty, value); }
        }

        public String SelectedSideIcon
        {
            get { return (String)GetValue(SelectedSideIconProperty); }
            set { SetValue(SelectedSideIconProperty, value); }
        }

        /// <summary>
        /// The three Input properties are only stored; nothing in this class reads them.
        /// </summary>
        public String InputLabel
        {
            get { return (string)GetValue(InputLabelProperty); }
            set { SetValue(InputLabelProperty, value); }
        }

        public String InputInfo
        {
            get { return (string)GetValue(InputInfoProperty); }
            set { SetValue(InputInfoProperty, value); }
        }

        public String InputIndex
        {
            get { return (string)GetValue(InputIndexProperty); }
            set { SetValue(InputIndexProperty, value); }
        }

        #endregion Property Wrappers
    
        #region Property Handling
        private static void OnSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var kPushLabel = (KPushLabel)d;
            // Runs on every effective change of Selected, whether it comes from code, XAML or a
            // binding, since WPF calls the callback directly rather than going through the
            // wrapper.
            kPushLabel.refreshColors();
        }
        #endregion Property Handling
    }
}
