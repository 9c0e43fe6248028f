/*
 * SQL facade contract with one connection check returning an int, plus a text error; unlike
 * ISQLClient it has no Start or Stop.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainFacadeSQLClient
    {
        int ValidateSQLConnection(string strServer, string strDatabaseName, string strLogin, string strPassword);
        string GetLastError();
    }
}
