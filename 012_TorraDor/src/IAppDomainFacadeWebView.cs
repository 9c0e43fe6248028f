/*
 * AppDomainFacadeWebView implements this; ShowWebViewUI takes a Uri, which WebViewClient builds
 * from its string argument.
 */
using System;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainFacadeWebView
    {
        void ShowWebViewUI(Uri url);
        #region IWebViewClient

        void Start();

        void Stop();

        #endregion
    }
}
