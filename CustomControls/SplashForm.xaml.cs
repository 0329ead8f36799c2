/*
 * A splash window; storyboardCompleted blocks its thread for two seconds, then closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;



namespace CustomControls
{
    public partial class SplashForm : Window
    {
        public SplashForm()
        {
            InitializeComponent();

        }

        private void storyboardCompleted(object sender, EventArgs e)
        {
            System.Threading.Thread.Sleep(2000);
            this.Close();
        }
    }
}
