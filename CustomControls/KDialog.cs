/*
 * A dialog window whose frame comes from a PART_CustomFrame control in its template.
 * OnApplyTemplate binds the window commands, finds that frame and calls UpdateFrameSettings.
 * UpdateFrameSettings loads a theme resource dictionary chosen by the window state and, in the
 * normal state, queues a dispatcher callback that makes the frame's title bar drag the window. Two
 * dispatcher timers show and later hide a KLoading indicator found inside the frame's template.
 * OnCommand acts only on Close; the minimize and maximize bindings reach it but change nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;

namespace CustomControls
{
    public class KDialog : System.Windows.Window
    {
        static KDialog()
        {
            // Makes WPF look up the default style keyed by KDialog's type rather than Window's, so
            // the dialog's themed template is the one applied.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(KDialog), new FrameworkPropertyMetadata(typeof(KDialog)));
        }


        #region Loading
        /// <summary>
        /// begintimer makes the loading indicator visible and endtimer hides it; being
        /// DispatcherTimers, both tick on the UI thread, so the handlers may touch the template
        /// parts directly.
        /// </summary>
        private DispatcherTimer begintimer = new DispatcherTimer();
        private DispatcherTimer endtimer = new DispatcherTimer();
        /// <summary>
        /// Both intervals count from this call, so with 200 and 1000 the indicator appears after
        /// about 200 ms and is hidden after about 1000 ms. The frame must be found by
        /// OnApplyTemplate before either timer ticks.
        /// </summary>
        protected void BeginLoadingAnimation(int beginInMiliSeconds, int endInMiliSeconds)
        {
            // The five-argument TimeSpan constructor takes days, hours, minutes, seconds and
            // milliseconds, so only the milliseconds slot is filled.
            begintimer.Interval = new System.TimeSpan(0, 0, 0, 0, beginInMiliSeconds);
            begintimer.Tick += new EventHandler(beginTimer_Tick);
            begintimer.Start();

            endtimer.Interval = new System.TimeSpan(0, 0, 0, 0, endInMiliSeconds);
            endtimer.Tick += new EventHandler(endTimer_Tick);
            endtimer.Start();
        }

        protected void EndLoadingAnimation()
        {
            // The indicator lives in the frame control's own template, so the lookup goes through
            // _customFrame.Template with _customFrame as the templated parent rather than through
            // the window's template.
            KLoading customLoading = (KLoading)_customFrame.Template.FindName("PART_kLoading", _customFrame);
            customLoading.Visibility = Visibility.Hidden;
        }

        void beginTimer_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer fire only once per BeginLoadingAnimation
            // call.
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
        /// The owner is set before ShowDialog is called, so the dialog opens modally as a child of
        /// that window; the result is ShowDialog's DialogResult.
        /// </summary>
        public bool? ShowDialog(Window owner)
        {
            this.Owner = owner;
            return this.ShowDialog();
        }
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Bind window commands.
            CommandBindings.Add(new CommandBinding(KWindowCommands.MinimizeWindow, OnCommand));
            CommandBindings.Add(new CommandBinding(KWindowCommands.MaximizeWindow, OnCommand));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, OnCommand));

            // Obtain template parts from custumeFrame and the subclass.
            this.FontFamily = new System.Windows.Media.FontFamily("Arial");
            // If the template has no PART_CustomFrame, this is null and UpdateFrameSettings then
            // does nothing, leaving the default resources in place.
            _customFrame = (Control)Template.FindName("PART_CustomFrame", this);

            // Update the external frame of the custom window.
            UpdateFrameSettings();
        }

        #endregion

        #region Custom Frame Private Methods
        /// <summary>
        /// The frame control from the window template; its own template holds the title bar and the
        /// loading indicator, and every part lookup in this class goes through it.
        /// </summary>
        Control _customFrame;
        private void UpdateFrameSettings()
        {
            if (!(_customFrame == null))
            {
                // Normal loads resFrameStyle.xaml and wires dragging. Every other state, Minimized
                // included, tries resFrameStyleMax.xaml and falls back to the normal file if
                // loading throws an IOException.
                switch (WindowState)
                {
                    case WindowState.Normal:

                        // Update look and feel.
                        UpdateFrameAppearance(GetResourceDictionaryFileName(WindowState.Normal));

                        // The new thread only posts work to the dispatcher. The title bar lookup
                        // itself runs on the UI thread at ContextIdle priority, after work already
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
        /// Builds a pack-style relative path. Maximized gives
        /// "/CustomControls;component/Themes/resFrameStyleMax.xaml"; any other state gives the same
        /// path without "Max".
        /// </summary>
        private string GetResourceDictionaryFileName(WindowState state)
        {
            string pathToFile = "/CustomControls;component/Themes/";
            string filePrefix = "resFrameStyle";
            string fileSuffix = (state == WindowState.Maximized ? "Max" : string.Empty);

            return string.Format("{0}{1}{2}.xaml", pathToFile, filePrefix, fileSuffix);
        }

        /// <summary>
        /// Replaces the window's whole Resources with a fresh dictionary that merges the loaded
        /// one, so resources set on the window earlier are no longer found there.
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

            this.Resources = rd;
        }

        private void UpdateFrameBehavior()
        {
            // Update the dispatcher's queue.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(delegate
            {
                // Obtain reference to title bar template part.
                FrameworkElement titleBar = null;

                // The title bar is looked up in the frame's template; when the part is absent, no
                // drag handler is attached and the window cannot be moved by it.
                titleBar = (FrameworkElement)_customFrame.Template.FindName("PART_TitleBar", _customFrame);
                if (!(titleBar == null))
                {
                    // Handle mouse down event to support drag-move window operation.
                    titleBar.MouseLeftButtonDown += delegate(object sender, MouseButtonEventArgs args)
                    {
                        // Drag-move the window.
                        this.DragMove();
                    };
                }
            }));
        }

        #endregion

        #region Windows Commands

        /// <summary>
        /// Only Close has an effect here; the minimize and maximize commands are routed to this
        /// handler but fall through.
        /// </summary>
        private void OnCommand(object sender, ExecutedRoutedEventArgs args)
        {
            if (args.Command == ApplicationCommands.Close)
            {
                this.Close();
            }
        }

        #endregion
    }
}
