/*
 * A COM-visible usage collector whose manager, domain and facade are held in static fields, so
 * every instance in the process shares one collector. The call order is Start, then Init, then the
 * usage calls, and finally Stop. The usage methods catch every exception and return false, 0,
 * nothing, or the exception message in place of a result. Start and Init let their errors reach
 * the caller.
 */
using System;
using System.Runtime.InteropServices;
using LicenseManager.TORBEVIKClientUsage;
using LicenseManager.TORBEVIKClientUsageManager;
using log4net.Config;

namespace TorraDor
{
    [Guid("93CB4C3B-7F25-45CA-9A36-6D2D23E2C4F8")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]

    public class TORBEVIKClientUsage : IVOBClientUsage
    {
        /// <summary>
        /// Static, so Start on any instance starts the shared collector and Stop on any instance
        /// ends it.
        /// </summary>
        private static bool isStarted;
        private static IAppDomainManagerTORBEVIKClientUsage _appDomainManager;
        private  static IAppDomainFacadeTORBEVIKClientUsage _appDomainFacade;

        /// <summary>
        /// Each new instance replaces the shared manager. A facade that is already running keeps
        /// working, and Stop later uses whichever manager was set last.
        /// </summary>
        public TORBEVIKClientUsage()
        {
            _appDomainManager = new AppDomainManagerTORBEVIKClientUsage();
        }

        public TORBEVIKClientUsage(IAppDomainManagerTORBEVIKClientUsage appDomainManager)
        {
            _appDomainManager = appDomainManager;
        }

        public void Start()
        {
            // Because the flag is static, only the first Start in the process that succeeds
            // creates a domain.
            if (isStarted)
                return;
            // The flag is set only after the manager returns, so a failed Start can be retried.
            _appDomainFacade = _appDomainManager.Start();
            isStarted = true;
        }

        public void Init(string connectionString,int seconds, int logLevel)
        {
            // Init has no try/catch, so it throws if Start has not run or if connecting fails.
            _appDomainFacade.Init(connectionString, seconds, logLevel);
        }

        public bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            try
            {
                // Any exception, including a null facade before Start, is turned into false.
                return _appDomainFacade.AddUsage(externalUser, userType, usageType, deviceType, usageTitle);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            try
            {
                return _appDomainFacade.DiscontinueUsage(externalUser, userType, usageType, deviceType, usageTitle);
            }
            catch(Exception ex)
            {
                return false;
            }

        }

        public int GetUsageCount()
        {
            try
            {
                // Returns 0 on any failure, which a caller cannot tell apart from a real count of
                // 0.
                return _appDomainFacade.GetUsageCount();
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public void DisableSyncProcess()
        {
            try
            {
                _appDomainFacade.DisableSyncProcess();
            }
            catch (Exception ex)
            {

            }
        }
        public void ForceSyncProcess()
        {
            try
            {
                _appDomainFacade.ForceSyncProcess();
            }
            catch (Exception ex)
            {

            }
        }

        public void Stop()
        {
            if (!isStarted)
                return;
            // Unloads the shared domain; clearing the static fields lets any instance Start again.
            _appDomainManager.Stop(_appDomainFacade);
            _appDomainFacade = null;

            isStarted = false;
        }

        public string GetLastError()
        {
            try
            {
                // If the facade is missing or the call fails, the exception message itself is
                // returned as the error text.
                return _appDomainFacade.GetLastError();
            }catch(Exception ex)
            {
                return ex.Message;
            }

        }
    }
}
