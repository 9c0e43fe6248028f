/*
 * Start returns an FTPS facade, and Stop takes that same facade back to end it.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainManagerFTPSClient
    {
        IAppDomainFacadeFTPSClient Start();
        void Stop(IAppDomainFacadeFTPSClient appDomainFacade);
    }
}
