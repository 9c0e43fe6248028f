/*
 * A modal-style progress window that cannot be closed by the user. A Win32 message hook swallows
 * WM_CLOSE until CloseDialog sets allowClosing, and it greys the Close item of the system menu
 * when the window is shown. The window re-activates itself whenever it loses activation, and stops
 * doing so once closing starts. Callers set Description and call MoveProgress to advance the bar
 * toward the step count given at construction.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace UserManagement.Forms
{
    public partial class ProgressWindow : Window
    {
        /// <summary>
        /// False until CloseDialog runs. While false, the hook marks every WM_CLOSE as handled so
        /// it is ignored.
        /// </summary>
        private bool allowClosing;
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll")]
        private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint SC_CLOSE = 0xF060;
        private const int WM_SHOWWINDOW = 0x18;
        private const int WM_CLOSE = 0x10;

        public ProgressWindow(int progressStepsCount = 0)
        {
            InitializeComponent();
            lblDescription.Content = string.Empty;
            pbProgressBar.Maximum = progressStepsCount;
            // With zero or one step there is nothing to count, so the bar animates as
            // indeterminate instead. For example, new ProgressWindow(4) gives a determinate bar
            // with Maximum 4.
            pbProgressBar.IsIndeterminate = progressStepsCount <= 1;
            Deactivated += ProgressWindow_Deactivated;
            Closing += ProgressWindow_Closing;
            Loaded += ProgressWindow_Loaded;
        }

        void ProgressWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Activate();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The hook needs the native window handle, which exists only from OnSourceInitialized
            // onward.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(HwndSourceHook);
            }
        }

        private IntPtr HwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case WM_CLOSE:
                    if (!allowClosing)
                    {
                        handled = true; // cancel closing
                    }
                    break;
                // The system menu is available once the window is being shown. Greying SC_CLOSE
                // disables the title-bar Close item for the user.
                case WM_SHOWWINDOW:
                    IntPtr hSysMenu = GetSystemMenu(hwnd, false);
                    if (hSysMenu != IntPtr.Zero)
                    {
                        EnableMenuItem(hSysMenu, SC_CLOSE, MF_GRAYED);
                    }
                    break;
            }

            return IntPtr.Zero;
        }

        public void CloseDialog()
        {
            // The flag is set before Close, so the hook lets that WM_CLOSE through.
            allowClosing = true;
            Close();
        }

        private void ProgressWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unsubscribing stops the Deactivated handler from re-activating the window while it
            // closes.
            Deactivated -= ProgressWindow_Deactivated;
        }

        void ProgressWindow_Deactivated(object sender, EventArgs e)
        {
            Activate();
        }

        public string Description
        {
            get { return (string)lblDescription.Content; }
            set { lblDescription.Content = value; }
        }
        /// <summary>
        /// Adds count to the bar's value. With Maximum 4, two default calls bring it to 2 of 4.
        /// WPF's range coercion keeps the value from exceeding Maximum.
        /// </summary>
        public void MoveProgress(int count = 1)
        {
            pbProgressBar.Value += count;
        }
    }
}
