/*
 * Start returns a usage-tracking facade, and Stop takes that same facade back to end it.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainManagerTORBEVIKClientUsage
    {
        IAppDomainFacadeTORBEVIKClientUsage Start();
        void Stop(IAppDomainFacadeTORBEVIKClientUsage appDomainFacade);
    }
}
