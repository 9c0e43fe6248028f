using System;
using System.Windows;
using System.Windows.Controls;

namespace LicenseManager.WebViewClient
{
    public static class WebViewClientConnector
    {
        /// <summary>
        /// Shows a window with a web browser at the address, on the application's dispatcher.
        /// </summary>
        public static void ShowWebViewUI(Uri url)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var browser = new WebBrowser();
                var window = new Window
                {
                    Title = url.ToString(),
                    Width = 1024,
                    Height = 768,
                    Content = browser
                };
                window.Show();
                browser.Navigate(url);
            });
        }
    }
}
