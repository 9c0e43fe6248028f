using System;
using System.Windows;

namespace LicenseManager.Client.Commons.Wpf
{
    public static class UiThread
    {
        /// <summary>
        /// Runs the action on the application's dispatcher and returns once it has run.
        /// </summary>
        public static void Run(Action action, bool wait)
        {
            Application.Current.Dispatcher.Invoke(action);
        }
    }
}
