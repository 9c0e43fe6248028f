namespace LicenseManager.SQLClient
{
    public class VOClientSQLConnector
    {
        /// <summary>
        /// Get a new Voyager client connection
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strDatabaseName"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPassword"></param>
        /// <returns></returns>
        public static VOClientSQL Connect(string strServer, string strDatabaseName, string strLogin, string strPassword)
        {
            SQLClient sqlClient = new SQLClient(strServer, strDatabaseName, strLogin, strPassword);

            return new VOClientSQL(sqlClient);
        }
    }
}
