/*
 * Gives a separate application domain its own WPF Application on an STA thread and opens a web
 * view for a URL. Start blocks until the Application's Startup event has fired. Stop queues
 * Shutdown onto that Application's dispatcher, waits for its Exit event and joins the thread. Any
 * exception raised during Stop is written to a standalone root logger instead of being thrown.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using LicenseManager.WebViewClient;
using log4net;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainFacadeWebView : MarshalByRefObject, IAppDomainFacadeWebView
    {
        internal AppDomain AppDomain { get; set; }
        string LastErrorMessage;
        private Thread _uiThread;
        public void Start()
        {
            var startEvent = new ManualResetEvent(false);
            _uiThread = new Thread(() =>
            {
                var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                app.Startup += (sender, args) =>
                {
                    startEvent.Set();
                };
                app.Run();
            });
            _uiThread.SetApartmentState(ApartmentState.STA);
            _uiThread.Start();
            startEvent.WaitOne();
        }

        public void Stop()
        {
            try
            {
                var stopEvent = new ManualResetEvent(false);
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    var app = Application.Current;
                    app.Exit += (sender, args) =>
                    {
                        stopEvent.Set();
                    };
                    app.Shutdown();
                }));
                stopEvent.WaitOne();
                _uiThread.Join();
            }
            catch (Exception ex)
            {
                log4net.Core.ILogger log = new log4net.Repository.Hierarchy.RootLogger(log4net.Core.Level.All);
                ILog logger = new log4net.Core.LogImpl(log);
                logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// The call runs on the caller's thread; this method does not dispatch it to _uiThread.
        /// </summary>
        public void ShowWebViewUI(Uri url)
        {
            WebViewClientConnector.ShowWebViewUI(url);
        }
    }
}
