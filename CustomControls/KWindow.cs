/*
 * A window whose title bar, eight sizing borders and loading indicator are template parts of a
 * PART_CustomFrame control inside its template. OnApplyTemplate binds the minimize, maximize and
 * close commands, then UpdateFrameSettings loads a frame resource dictionary chosen by the window
 * state. In the normal state it also queues a dispatcher callback that attaches drag-move to the
 * title bar and resize handlers to the border paths. A border drag records the cursor offset on
 * mouse down, captures the mouse, and on each move PerformResize turns the cursor position into
 * new Left, Top, Width and Height. Two dispatcher timers show and later hide the loading
 * indicator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Threading;

namespace CustomControls
{
    public class KWindow : System.Windows.Window
    {
        static KWindow()
        {
            // Makes WPF use the default style keyed by KWindow's type, which supplies the template
            // holding PART_CustomFrame.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(KWindow), new FrameworkPropertyMetadata(typeof(KWindow)));
        }

        #region Fields

        // Member variables.
        private Control _customFrame;
        /// <summary>
        /// Set on mouse down and read by every PerformResize call during that drag; window-relative
        /// positions are used throughout.
        /// </summary>
        private Point _ptCursorOffset; // Mouse cursor offset from the size grip.

        // Frame components.
        private FrameworkElement _sizingBorderLeft;
        /// <summary>
        /// Each sizing field holds the path found by GetSizableBorder, or null if the template
        /// lacks that part. GetCursorOffset and PerformResize compare the sender with these fields
        /// by reference to tell which edge or corner is being dragged.
        /// </summary>
        private FrameworkElement _sizingBorderTopLeft;
        private FrameworkElement _sizingBorderTop;
        private FrameworkElement _sizingBorderTopRight;
        private FrameworkElement _sizingBorderRight;
        private FrameworkElement _sizingBorderBottomRight;
        private FrameworkElement _sizingBorderBottom;
        private FrameworkElement _sizingBorderBottomLeft;

        #endregion

        #region Loading
        /// <summary>
        /// begintimer shows the loading indicator and endtimer hides it; both tick on the UI
        /// thread.
        /// </summary>
        private DispatcherTimer begintimer = new DispatcherTimer();
        private DispatcherTimer endtimer = new DispatcherTimer();
        /// <summary>
        /// Both delays start at this call, so 300 and 1500 show the indicator at about 300 ms and
        /// hide it at about 1500 ms. Both ticks need _customFrame to have been found by
        /// OnApplyTemplate.
        /// </summary>
        protected void BeginLoadingAnimation(int beginInMiliSeconds, int endInMiliSeconds)
        {
            begintimer.Interval = new System.TimeSpan(0, 0, 0, 0, beginInMiliSeconds);
            begintimer.Tick += new EventHandler(beginTimer_Tick);
            begintimer.Start();

            endtimer.Interval = new System.TimeSpan(0, 0, 0, 0, endInMiliSeconds);
            endtimer.Tick += new EventHandler(endTimer_Tick);
            endtimer.Start();
        }

        protected void EndLoadingAnimation()
        {
            // The indicator is looked up inside the frame control's template, not the window's.
            KLoading customLoading = (KLoading)_customFrame.Template.FindName("PART_kLoading", _customFrame);
            customLoading.Visibility = Visibility.Hidden;
        }

        void beginTimer_Tick(object sender, EventArgs e)
        {
            begintimer.Stop();

            KLoading customLoading = (KLoading)_customFrame.Template.FindName("PART_kLoading", _customFrame);
            customLoading.Visibility = Visibility.Visible;
        }

        void endTimer_Tick(object sender, EventArgs e)
        {
            endtimer.Stop();
            EndLoadingAnimation();
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// WPF calls this when the window's template is applied, which is why frame setup starts
        /// here rather than in a constructor.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Bind window commands.
            CommandBindings.Add(new CommandBinding(KWindowCommands.MinimizeWindow, OnCommand));
            CommandBindings.Add(new CommandBinding(KWindowCommands.MaximizeWindow, OnCommand));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, OnCommand));

            // Obtain template parts from custumeFrame and the subclass.
            _customFrame = (Control)Template.FindName("PART_CustomFrame", this);
            // Sets the window's font, which elements inside it inherit unless they set their own.
            FontFamily = new System.Windows.Media.FontFamily("Arial");

            // Update the external frame of the custom window.
            UpdateFrameSettings();       
        }
   
        #endregion

        #region Custom Frame Private Methods

        private void UpdateFrameSettings()
        {
            if (!(_customFrame == null))
            {
                // Normal gets the standard frame plus drag and resize wiring. Maximized and
                // Minimized both try the "Max" dictionary and fall back to the standard one if
                // loading it throws an IOException.
                switch (WindowState)
                {
                    case WindowState.Normal:

                        // Update look and feel.
                        UpdateFrameAppearance(GetResourceDictionaryFileName(WindowState.Normal));
          
                        // The thread only posts to the dispatcher; all part lookups and handler
                        // hookups run on the UI thread at ContextIdle priority, after work already
                        // queued at higher priority.
                        new Thread(UpdateFrameBehavior).Start();

                        break;

                    default:

                        try
                        {
                            // Update look and feel.
                            UpdateFrameAppearance(GetResourceDictionaryFileName(WindowState.Maximized));
                        }
                        catch (System.IO.IOException)
                        {
                            UpdateFrameAppearance(GetResourceDictionaryFileName(WindowState.Normal));
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Maximized gives "/CustomControls;component/Themes/resFrameStyleMax.xaml"; any other
        /// state gives "/CustomControls;component/Themes/resFrameStyle.xaml".
        /// </summary>
        private string GetResourceDictionaryFileName(WindowState state)
        {
            string pathToFile = "/CustomControls;component/Themes/";
            string filePrefix = "resFrameStyle";
            string fileSuffix = (state == WindowState.Maximized ? "Max" : string.Empty);

            return string.Format("{0}{1}{2}.xaml", pathToFile, filePrefix, fileSuffix);
        }

        /// <summary>
        /// The new dictionary replaces the window's Resources outright, so only what the loaded
        /// file defines remains at window level.
        /// </summary>
        private void UpdateFrameAppearance(string strResourceFile)
        {
            // Local variables.
            ResourceDictionary rd = new ResourceDictionary();
            Uri ru = new Uri(strResourceFile, UriKind.Relative);

            // Load new visual appearance.
            ResourceDictionary externalRd =
              System.Windows.Application.LoadComponent(ru) as ResourceDictionary;

            // Setup visual part for the frame.
            rd.MergedDictionaries.Add(externalRd);
            Resources = rd;
            
        }

        private void UpdateFrameBehavior()
        {
            // Update the dispatcher's queue.
            Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(delegate
            {
                // Obtain reference to title bar template part.
                FrameworkElement titleBar = null;
       
                // As with every part here, the title bar is found through the frame control's
                // template; with no such part, the window has no drag handle.
                titleBar = (FrameworkElement) _customFrame.Template.FindName("PART_TitleBar", _customFrame);
                if (!(titleBar == null))
                {
                    // Handle mouse down event to support drag-move window operation.
                    titleBar.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs args)
                    {
                        // Drag-move the window.
                        DragMove();
                    };
                }

                // Setup window-sizing code.
                _sizingBorderLeft = GetSizableBorder("PART_ResizeBorderLeft");
                // These assignments must finish before any border is pressed, because
                // GetCursorOffset and PerformResize identify the dragged edge by comparing against
                // these fields.
                _sizingBorderTopLeft = GetSizableBorder("PART_ResizeBorderTopLeft");
                _sizingBorderTop = GetSizableBorder("PART_ResizeBorderTop");
                _sizingBorderTopRight = GetSizableBorder("PART_ResizeBorderTopRight");
                _sizingBorderRight = GetSizableBorder("PART_ResizeBorderRight");
                _sizingBorderBottomRight = GetSizableBorder("PART_ResizeBorderBottomRight");
                _sizingBorderBottom = GetSizableBorder("PART_ResizeBorderBottom");
                _sizingBorderBottomLeft = GetSizableBorder("PART_ResizeBorderBottomLeft");
            }));
        }

        #endregion

        #region Windows Commands

        private void OnCommand(object sender, ExecutedRoutedEventArgs args)
        {
            // Minimize only changes the state. Maximize toggles between Maximized and Normal and
            // then reloads the frame for the new state.
            if (args.Command == KWindowCommands.MinimizeWindow)
            {
                WindowState = WindowState.Minimized;
            }
            else if (args.Command == KWindowCommands.MaximizeWindow)
            {
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                    
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }
                // Setting WindowState does not reload the frame by itself. This call swaps in the
                // "Max" dictionary on maximize, and the standard one plus wiring on restore.
                UpdateFrameSettings();
            }
            else if (args.Command == ApplicationCommands.Close)
            {
                Close();
            }
        }

        #endregion

        #region Window Sizing

        // Obtains a border segment of the frame by its template part name
        // (for example PART_ResizeBorderBottomRight) and attaches the mouse
        // handlers that resize the window when the segment is dragged.
        private Path GetSizableBorder(string borderSegmentID)
        {
            // Local variables.
            Path borderSegment;
                       
            // The cast requires each border part to be a Path; a part of another element type
            // would throw InvalidCastException here.
            borderSegment = (Path) _customFrame.Template.FindName(borderSegmentID, _customFrame);
            if (!(borderSegment == null))
            {
                borderSegment.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs args)
                {
                    // A press while maximized neither records an offset nor captures the mouse, so
                    // later moves do not resize.
                    if (WindowState != WindowState.Maximized)
                    {
                        Path p = (Path)sender;
                        _ptCursorOffset = GetCursorOffset(args.GetPosition(this), p);
                        // Capture keeps MouseMove and MouseLeftButtonUp coming to this thin path
                        // after the cursor leaves it, which is what lets a drag continue.
                        p.CaptureMouse();
                    }
                };

                borderSegment.MouseLeftButtonUp += delegate(object sender, MouseButtonEventArgs args)
                {
                    Path p = (Path)sender;
                    // Releasing capture ends the drag, since the move handler resizes only while
                    // this path holds capture.
                    p.ReleaseMouseCapture();
                };

                borderSegment.MouseMove += delegate(object sender, MouseEventArgs args)
                {
                    Path p = (Path)sender;
                    // IsMouseCaptured is true only between this path's mouse down and mouse up, so
                    // an ordinary hover never resizes.
                    if (p.IsMouseCaptured)
                        PerformResize(args.GetPosition(this), p);
                };
            }

            return borderSegment;
        }

        /// <summary>
        /// For left and top edges, the offset is the cursor's distance from the window's left or
        /// top. For right and bottom edges, it is the distance to the right or bottom edge. For
        /// example, pressing the right border at X = 396 in a 400-wide window gives offset.X = 4.
        /// An unknown segment leaves the offset at (0, 0).
        /// </summary>
        private Point GetCursorOffset(Point ptMousePosition, Path borderSegment)
        {
            // Local variables.
            Point offset = new Point(0, 0);

            if (borderSegment == _sizingBorderLeft)
            {
                // Obtain width offset
                offset.X = ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderTopLeft)
            {
                // Obtain width/height offset
                offset.Y = ptMousePosition.Y;
                // The top-left corner records both distances, because both the left and top edges
                // move.
                offset.X = ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderTop)
            {
                // Obtain height offset
                offset.Y = ptMousePosition.Y;
            }
            else if (borderSegment == _sizingBorderTopRight)
            {
                // Obtain width/height offset
                offset.Y = ptMousePosition.Y;
                // ActualWidth and ActualHeight, because Width and Height are NaN until set.
                offset.X = ActualWidth - ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderRight)
            {
                // Obtain width offset
                offset.X = ActualWidth - ptMousePosition.X;
            }
            else if (borderSegment == _sizingBorderBottomRight)
            {
                // Obtain width/height offset
                offset.X = ActualWidth - ptMousePosition.X;
                // The bottom-right corner measures from both far edges, so width and height follow
                // the cursor together.
                offset.Y = ActualHeight - ptMousePosition.Y;
            }
            else if (borderSegment == _sizingBorderBottom)
            {
                // Obtain height offset
                offset.Y = ActualHeight - ptMousePosition.Y;
            }
            else if (borderSegment == _sizingBorderBottomLeft)
            {
                // The bottom-left corner mixes the two rules: height is measured from the bottom
                // edge, and the X distance is measured from the left.
                offset.Y = ActualHeight - ptMousePosition.Y;
                offset.X = ptMousePosition.X;
            }

            return offset;
        }

        /// <summary>
        /// For left and top edges, the delta is how far the edge must move to keep the grab point
        /// under the cursor. With offset.X = 3 and the cursor at X = 23, deltaX is 20, so Left
        /// grows by 20 and Width shrinks by 20. For right and bottom edges, the new size is the
        /// cursor position plus the recorded offset.
        /// </summary>
        private void PerformResize(Point ptMousePosition, Path borderSegment)
        {
            // The left and top edges move no further than leaves MinWidth and MinHeight, so a drag
            // past the opposite edge stops there instead of making the size negative.
            double deltaX = Math.Min(ptMousePosition.X - _ptCursorOffset.X, ActualWidth - MinWidth);
            // Same clamp for height: with ActualHeight 300 and MinHeight 100, deltaY is at most
            // 200.
            double deltaY = Math.Min(ptMousePosition.Y - _ptCursorOffset.Y, ActualHeight - MinHeight);

            if (borderSegment == _sizingBorderLeft)
            {
                // Moving the left edge by a delta shifts Left and shrinks Width equally, so the
                // right edge stays put.
                Left += deltaX;
                // Width is computed from ActualWidth because Width may still be NaN if it was
                // never set.
                Width = ActualWidth - deltaX;
            }
            else if (borderSegment == _sizingBorderTopLeft)
            {
                // The top-left corner applies the left-edge and top-edge rules together.
                Left += deltaX;
                Width = ActualWidth - deltaX;
                Top += deltaY;
                Height = ActualHeight - deltaY;
            }
            else if (borderSegment == _sizingBorderTop)
            {
                // Top moves by deltaY and Height shrinks by the same amount, so the bottom edge
                // stays in place.
                Top += deltaY;
                Height = ActualHeight - deltaY;
            }
            else if (borderSegment == _sizingBorderTopRight)
            {
                // The far edges keep the recorded offset between the cursor and the edge. For
                // example, with offset.X = 4 and the cursor at X = 450, Width becomes 454.
                // Math.Max keeps the size from going below MinWidth.
                Width = Math.Max(MinWidth, ptMousePosition.X + _ptCursorOffset.X);
                Top += deltaY;
                Height = ActualHeight - deltaY;
            }
            else if (borderSegment == _sizingBorderRight)
            {
                Width = Math.Max(MinWidth, ptMousePosition.X + _ptCursorOffset.X);
            }
            else if (borderSegment == _sizingBorderBottomRight)
            {
                Width = Math.Max(MinWidth, ptMousePosition.X + _ptCursorOffset.X);
                // Height uses the same rule with the recorded Y offset and MinHeight.
                Height = Math.Max(MinHeight, ptMousePosition.Y + _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderBottom)
            {
                Height = Math.Max(MinHeight, ptMousePosition.Y + _ptCursorOffset.Y);
            }
            else if (borderSegment == _sizingBorderBottomLeft)
            {
                // The bottom-left corner moves the left edge by the clamped delta and sizes the
                // height from the cursor plus offset.
                Left += deltaX;
                Width = ActualWidth - deltaX;
                Height = Math.Max(MinHeight, ptMousePosition.Y + _ptCursorOffset.Y);
            }
        }
        #endregion
    }
}
