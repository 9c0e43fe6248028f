/*
 * Wraps an ISQLClient behind IVOClientSQL and forwards both calls unchanged. GetLastError is
 * public on the class only, not on the IVOClientSQL interface.
 */
namespace LicenseManager.SQLClient
{
    public interface IVOClientSQL
    {
        int ValidateSQLConnection();
    }

    public class VOClientSQL : IVOClientSQL
    {
        private readonly ISQLClient SQLClient;

        public VOClientSQL(ISQLClient sqlClient)
        {
            SQLClient = sqlClient;
        }

        public int ValidateSQLConnection()
        {
            return SQLClient.ValidateSQLConnection();
        }

        public string GetLastError()
        {
            return SQLClient.GetLastError();
        }
    }
}
