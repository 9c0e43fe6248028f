/*
 * Checks a SQL Server connection inside a separate application domain. ValidateSQLConnection
 * connects with the given server, database and login, returns the connector's validation state and
 * keeps the connector's last error text. GetLastError returns that text, which is null until a
 * validation has run.
 */
using System;
using System.Runtime.InteropServices;
using LicenseManager.SQLClient;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainFacadeSQLClient : MarshalByRefObject, IAppDomainFacadeSQLClient
    {
        internal AppDomain AppDomain { get; set; }
        string LastErrorMessage;
        public int ValidateSQLConnection(string strServer, string strDatabaseName, string strLogin, string strPassword)
        {
            var client = VOClientSQLConnector.Connect(strServer, strDatabaseName, strLogin, strPassword);
            int validationState = client.ValidateSQLConnection();
            LastErrorMessage = client.GetLastError();

            return validationState;
        }

        public string GetLastError()
        {
            return LastErrorMessage;
        }

    }
}
