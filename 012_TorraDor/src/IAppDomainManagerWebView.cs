/*
 * AppDomainManagerWebView implements this: Start creates a separate app domain for the facade, and
 * Stop unloads it.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainManagerWebView
    {
        IAppDomainFacadeWebView Start();
        void Stop(IAppDomainFacadeWebView appDomainFacade);
    }
}
