/*
 * A COM-creatable client that builds an AppDomainManagerWebView in its constructor. Start asks the
 * manager for a facade in a separate app domain, ShowWebViewUI forwards URLs to that facade, and
 * Stop hands the facade back so the domain can be unloaded. The isStarted flag makes repeated
 * Start or Stop calls no-ops. With ClassInterfaceType.None, COM callers reach the class only
 * through IWebViewClient.
 */
using System;
using System.Runtime.InteropServices;
using LicenseManager.WebViewClient;

namespace TorraDor
{
    [ComVisible(true), Guid("8F4C2ECD-E6E3-464C-8388-E5BA9133964A"), ClassInterface(ClassInterfaceType.None)]
    public class WebViewClient : IWebViewClient
    {
        private bool isStarted = false;
        private readonly IAppDomainManagerWebView _appDomainManager;

        private IAppDomainFacadeWebView _appDomainFacade;

        public WebViewClient()
        {
            _appDomainManager = new AppDomainManagerWebView();
        }
        #region IWebViewClient



        /// <summary>
        /// Called before Start or after Stop, _appDomainFacade is null, so this throws
        /// NullReferenceException.
        /// </summary>
        private void ShowWebViewUI(Uri url)
        {
            _appDomainFacade.ShowWebViewUI(url);
        }

        public void ShowWebViewUI(string url)
        {
            // The Uri constructor throws ArgumentNullException for null and UriFormatException for
            // a relative or malformed string.
            this.ShowWebViewUI(new Uri(url));
        }

        public void Start()
        {
            if (isStarted)
                return;

            //
            // setup web-view-domain
            //
            _appDomainFacade = _appDomainManager.Start();
            // The flag is set only after the manager returns. If creating the domain throws,
            // isStarted stays false and a later Start tries again.
            isStarted = true;
        }

        public void Stop()
        {
            if (!isStarted)
                return;

            _appDomainManager.Stop(_appDomainFacade);

            // Clearing the reference drops the proxy to the unloaded domain, so any later
            // ShowWebViewUI call fails until Start runs again.
            _appDomainFacade = null;

            isStarted = false;
        }

        #endregion
    }
}
