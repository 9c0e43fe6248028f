using System;
using System.Windows;

namespace LicenseManager.Client.Commons.Wpf
{
    public static class UiThread
    {
        /// <summary>
        /// Runs the action on the application's dispatcher; with wait, returns once it has run.
        /// </summary>
        public static void Run(Action action, bool wait)
        {
            var dispatcher = Application.Current.Dispatcher;
            if (wait)
            {
                dispatcher.Invoke(action);
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }
    }
}
