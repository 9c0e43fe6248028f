/*
 * COM-visible web view contract that takes the URL as a plain string.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("7E60EBFA-502F-4305-8A71-415660DF168A")]
    public interface IWebViewClient
    {
        void Start();

        void Stop();

        void ShowWebViewUI(string url);
    }
}
