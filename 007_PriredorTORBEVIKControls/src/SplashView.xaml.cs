/*
 * Code-behind for the splash window: once the window has loaded, it sets its progress indicator to
 * indeterminate and starts it.
 */
using System.Windows;

namespace Priredor.TORBEVIK.Controls
{
    public partial class SplashView : Window
    {
        public SplashView()
        {
            InitializeComponent();
            // The indicator field is set by InitializeComponent, so it exists by the time this
            // handler runs.
            this.Loaded += SplashView_Loaded;
        }

        private void SplashView_Loaded(object sender, RoutedEventArgs e)
        {
            this.progressIndicator.IsIndeterminate = true;
            this.progressIndicator.IsRunning = true;
        }
    }
}
