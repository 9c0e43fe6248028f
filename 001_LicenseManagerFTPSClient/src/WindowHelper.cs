/*
 * Finds the screen that shows the desktop window with a fixed title and places WPF windows on it,
 * using user32 calls to locate that window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;


namespace LicenseManager.FTPSClient
{
    /// <summary>
    /// GetTorbevikClientScreen returns null when the window cannot be found or measured, and
    /// CenterWindowOnScreen then falls back to centering on the primary screen.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Sequential layout matches the Win32 RECT that GetWindowRect fills, with four ints in
        /// left, top, right, bottom order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public static System.Windows.Forms.Screen GetTorbevikClientScreen()
        {
            string windowTitle = "NortaRex Business";
            // FindWindow with a null class matches only on the exact title, and if several windows
            // share it, only one of them is returned.
            IntPtr torbevikWindowHandle = FindWindow(null, windowTitle);
            if (torbevikWindowHandle == IntPtr.Zero)
            {
                return null;
            }

            // The rectangle is in screen coordinates in physical pixels.
            if (GetWindowRect(torbevikWindowHandle, out RECT torbevikRect))
            {
                // Calculate the center point of the TORBEVIK client
                int torbevikCenterX = (torbevikRect.Left + torbevikRect.Right) / 2;
                // Integer midpoint, for example a window spanning Left 1920 to Right 3840 gives X
                // 2880, which lies on the second monitor.
                int torbevikCenterY = (torbevikRect.Top + torbevikRect.Bottom) / 2;
                var torbevikCenterPoint = new System.Drawing.Point(torbevikCenterX, torbevikCenterY);

                // Find the screen containing the center of the TORBEVIK client
                return Screen.FromPoint(torbevikCenterPoint);
            }
            else
            {
                Console.WriteLine("Failed to get window rect.");
                return null;
            }
        }

        /// <summary>
        /// A null screen falls back to WPF's own CenterScreen placement.
        /// </summary>
        public static void CenterWindowOnScreen(Window window, Screen screen)
        {
            if (screen == null)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }

            var workingArea = screen.WorkingArea;
            var dpi = VisualTreeHelper.GetDpi(window);
            window.WindowStartupLocation = WindowStartupLocation.Manual;

            // WorkingArea is in device pixels while window.Width is in device-independent units,
            // so the width is scaled up, centered, and the sum scaled back down. For example, Left
            // 1920, Width 1920, window 400 and scale 1.5 give (1920 + (1920 - 600) / 2) / 1.5 =
            // 1720.
            window.Left = (workingArea.Left + (workingArea.Width - window.Width * dpi.DpiScaleX) / 2.0) / dpi.DpiScaleX;
            // The window's top edge is placed 40% of the way down rather than centered: Top 0,
            // Height 1080 and scale 1.5 give 432 / 1.5 = 288.
            window.Top = (workingArea.Top + workingArea.Height * 0.4) / dpi.DpiScaleY;
        }
    }
}
