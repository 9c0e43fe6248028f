/*
 * COM-visible SQL client contract: Start and Stop bracket an int-returning connection check, and
 * GetLastError returns a text message.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("7319A2E8-96FE-427C-86B1-6B9818C6560D")]
    public interface ISQLClient
    {
        void Start();
        void Stop();
        int ValidateSQLConnection(string strServer, string strDatabaseName, string strLogin, string strPassword);

        string GetLastError();
    }
}
