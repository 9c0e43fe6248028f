/*
 * Runs a job on a BackgroundWorker while a modal window over the owner's window shows DialogText
 * and a bar that moves on every AutoIncrementInterval milliseconds. The job's handler gets the
 * worker as sender. When the job ends, the window closes and RunWorkerCompleted is raised on the UI
 * thread. IsCancellingEnabled lets the worker take cancellation.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ProgressDialog
{
    public class ProgressDialog : Window
    {
        private readonly TextBlock text = new TextBlock { Margin = new Thickness(10) };
        private readonly ProgressBar progressBar = new ProgressBar { Height = 18, Margin = new Thickness(10, 0, 10, 10), Maximum = 100 };
        private readonly DispatcherTimer timer = new DispatcherTimer();

        public ProgressDialog(UIElement owner)
        {
            Window ownerWindow = owner != null ? Window.GetWindow(owner) : null;

            if (ownerWindow != null)
            {
                Owner = ownerWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            Width = 350;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            WindowStyle = WindowStyle.ToolWindow;
            ShowInTaskbar = false;

            StackPanel panel = new StackPanel();
            panel.Children.Add(text);
            panel.Children.Add(progressBar);
            Content = panel;

            timer.Tick += timer_Tick;
            AutoIncrementInterval = 100;
        }

        public string DialogText
        {
            get { return text.Text; }
            set
            {
                text.Text = value;
                Title = value;
            }
        }

        public bool IsCancellingEnabled { get; set; }

        /// <summary>
        /// Milliseconds between two steps of the bar.
        /// </summary>
        public int AutoIncrementInterval
        {
            get { return (int)timer.Interval.TotalMilliseconds; }
            set { timer.Interval = TimeSpan.FromMilliseconds(value); }
        }

        public void RunWorkerThread(DoWorkEventHandler workHandler)
        {
            BackgroundWorker worker = new BackgroundWorker { WorkerSupportsCancellation = IsCancellingEnabled };
            worker.DoWork += workHandler;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;

            timer.Start();
            worker.RunWorkerAsync();
            ShowDialog();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            timer.Stop();
            Close();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            progressBar.Value = progressBar.Value >= progressBar.Maximum ? 0 : progressBar.Value + 5;
        }
    }
}
