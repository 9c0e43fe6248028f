/*
 * Start creates and returns a facade, which must later be passed back to Stop.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainManager
    {
        IAppDomainFacade Start();
        void Stop(IAppDomainFacade appDomainFacade);
    }
}
