/*
 * A progress bar that is shown only while it runs; set IsIndeterminate for a busy animation with
 * no known end.
 */
using System.Windows;
using System.Windows.Controls;

namespace Priredor.TORBEVIK.Controls
{
    public class ProgressIndicator : ProgressBar
    {
        public static readonly DependencyProperty IsRunningProperty = DependencyProperty.Register(
            "IsRunning", typeof(bool), typeof(ProgressIndicator), new PropertyMetadata(false, OnIsRunningChanged));

        public ProgressIndicator()
        {
            this.Height = 20;
            this.Visibility = Visibility.Hidden;
        }

        public bool IsRunning
        {
            get { return (bool)GetValue(IsRunningProperty); }
            set { SetValue(IsRunningProperty, value); }
        }

        private static void OnIsRunningChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProgressIndicator)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
