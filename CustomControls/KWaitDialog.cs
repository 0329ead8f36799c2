/*
 * Shows a message and closes itself once, timeToWait seconds later, using a System.Timers.Timer.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CustomControls
{
    public partial class KWaitDialog
    {

        private System.Timers.Timer timer1 = new System.Timers.Timer();

        public KWaitDialog(String Text, int timeToWait)
        {
            InitializeComponent();
            this.txtBlockMessage.Text = Text;
            timer1.Interval = timeToWait * 1000;
            timer1.Elapsed += new System.Timers.ElapsedEventHandler(timer1_Elapsed);
            timer1.Start();
        }

        private void timer1_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            this.timer1.Stop();
            // Elapsed runs on a thread-pool thread, so Close is queued to the dialog's dispatcher;
            // stopping the timer first keeps it from firing again.
            this.Dispatcher.BeginInvoke(new Action(this.Close));
        }
    }
}
