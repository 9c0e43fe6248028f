/*
 * A COM-visible SQL connection checker whose work runs in its own application domain. Start
 * creates the domain and facade through the manager, and a repeated Start does nothing. Stop
 * unloads the domain and forgets the facade. ValidateSQLConnection and GetLastError forward
 * straight to the facade with no start check.
 */
using System;
using System.Runtime.InteropServices;
using LicenseManager.SQLClient;

namespace TorraDor
{
    [Guid("B38A7709-0DE9-4871-AA7D-DAB1211514FE")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class SQLClient : ISQLClient
    {
        private bool isStarted;
        private readonly IAppDomainManagerSQLClient _appDomainManager;
        private IAppDomainFacadeSQLClient _appDomainFacade;

        public SQLClient()
        {
            _appDomainManager = new AppDomainManagerSQLClient();
        }

        public SQLClient(IAppDomainManagerSQLClient appDomainManager)
        {
            _appDomainManager = appDomainManager;
        }

        public void Start()
        {
            if (isStarted)
                return;
            // The flag is set only after the manager has returned a facade.
            _appDomainFacade = _appDomainManager.Start();
            isStarted = true;
        }

        public void Stop()
        {
            if (!isStarted)
                return;
            _appDomainManager.Stop(_appDomainFacade);
            _appDomainFacade = null;

            isStarted = false;
        }

        /// <summary>
        /// Start must have been called first; before Start, or after Stop, _appDomainFacade is
        /// null.
        /// </summary>
        public int ValidateSQLConnection(string strServer, string strDatabaseName, string strLogin, string strPassword)
        {
            return _appDomainFacade.ValidateSQLConnection(strServer, strDatabaseName, strLogin, strPassword);
        }

        /// <summary>
        /// Returns the error saved by the last validation in the current domain. After a Stop and a
        /// new Start, it is null until another validation runs.
        /// </summary>
        public string GetLastError()
        {
           return _appDomainFacade.GetLastError();
        }
    }
}
