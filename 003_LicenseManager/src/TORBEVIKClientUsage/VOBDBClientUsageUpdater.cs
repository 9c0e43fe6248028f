/*
 * Writes usage records to SQL Server through a stored procedure, one record per call, after a
 * separate check that the procedure exists. Provider entries are removed from the connection
 * string before the SqlConnection is built. Each method opens the shared connection when needed
 * and closes it before returning. Failures come back as a false result with a message in
 * LastError, not as exceptions.
 */
using LicenseManager.TORBEVIKClientUsage.Model;
using Serilog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace LicenseManager.TORBEVIKClientUsage
{
    public class VOBDBClientUsageUpdater
    {
        protected SqlConnection dbConnection;
        /// <summary>
        /// DBSupportUsageCollection resets this to empty when it starts; Update only ever sets it
        /// to a failure message.
        /// </summary>
        public string LastError;

        public VOBDBClientUsageUpdater(string connectionString)
        {
            dbConnection = new SqlConnection(RemoveProvider(connectionString));
        }

        public void OpenDBConnection()
        {
            // Opening only when not already open lets each method call this just before its
            // command runs; both methods close the connection in finally.
            if (dbConnection.State != ConnectionState.Open)
                dbConnection.Open();
        }

        /// <summary>
        /// Drops every segment whose lower-cased text starts with "provider", a keyword
        /// SqlConnection rejects, and rejoins the rest with ';' after each; e.g. "Provider=X;Data
        /// Source=db" becomes "Data Source=db;".
        /// </summary>
        private string RemoveProvider(string connectionString)
        {
            var parts = connectionString.Split(';');
            return parts.
                Where(element => !element.ToLowerInvariant().
                    StartsWith("provider")).
                Aggregate("", (current, element) => current + element + ";");
        }

        /// <summary>
        /// Returns true only if the query yields at least one row, meaning sysobjects holds a
        /// stored procedure (type 'P') with that exact name.
        /// </summary>
        public bool DBSupportUsageCollection()
        {
            bool supported = false;
            LastError = "";

            try
            {
                String sql = "SELECT name FROM sysobjects WHERE ( name = 'WMS_SP_CRQ_UpdateTORBEVIKClientUsage' ) AND ( type = 'P' )";

                using (SqlCommand command = new SqlCommand(sql, dbConnection))
                {
                    command.CommandType = CommandType.Text;
                    OpenDBConnection();

                    using (SqlDataReader dataReader = command.ExecuteReader())
                    {
                        while (dataReader.Read())
                        {
                            supported = true;
                            // One row is enough, so the loop stops at the first.
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LastError = "Validating that WMS_SP_CRQ_UpdateTORBEVIKClientUsage exist failed: " + exception.Message;
            }
            finally
            {
                dbConnection.Close();
            }

            // A missing procedure is reported only when the query itself did not fail, so a query
            // error message is not overwritten.
            if (string.IsNullOrEmpty(LastError))
            {
                if (!supported)
                {
                    LastError = "WMS_SP_CRQ_UpdateTORBEVIKClientUsage do not exist";
                }
            }

            return supported;
        }

        /// <summary>
        /// Sends the occurrences not yet stored and the seconds since the last store. The out
        /// values are what the caller passes to MarkAsStoredInDB and only matter when this returns
        /// true.
        /// </summary>
        public bool Update(ClientUsage clientUsage, out long occurrencesStored, out DateTime lastStored)
        {
            occurrencesStored = 0;
            lastStored = DateTime.UtcNow;
            try
            {
                using (SqlCommand cmd = new SqlCommand("WMS_SP_CRQ_UpdateTORBEVIKClientUsage", dbConnection))
                {
                    // Only the unsent count is sent; e.g. Occurrences 7 with 5 already stored
                    // sends 2.
                    occurrencesStored = clientUsage.Occurrences - clientUsage.OccurrencesStored;
                    // Taken before the call runs, so after MarkAsStoredInDB this time starts the
                    // next Duration window.
                    lastStored = DateTime.UtcNow;
                    cmd.CommandType = CommandType.StoredProcedure;

                    SqlParameter retval = cmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
                    retval.Direction = ParameterDirection.ReturnValue;

                    cmd.Parameters.Add("@TORBEVIKClientUsageId", SqlDbType.VarChar).Value = clientUsage.TORBEVIKClientUsageId;
                    cmd.Parameters.Add("@ExternalUser", SqlDbType.Int).Value = clientUsage.ExternalUser;
                    cmd.Parameters.Add("@UserType", SqlDbType.Int).Value = clientUsage.UserType;
                    cmd.Parameters.Add("@UsageType", SqlDbType.Int).Value = clientUsage.UsageType;
                    cmd.Parameters.Add("@DeviceType", SqlDbType.Int).Value = clientUsage.DeviceType;
                    cmd.Parameters.Add("@UsageTitle", SqlDbType.VarChar).Value = clientUsage.UsageTitle;

                    cmd.Parameters.Add("@Occurrences", SqlDbType.BigInt).Value = occurrencesStored;
                    
                    cmd.Parameters.Add("@Duration", SqlDbType.BigInt).Value = clientUsage.Duration;

                    OpenDBConnection();

                    cmd.ExecuteNonQuery();

                    // The procedure signals success only with a return value of 0; any other value
                    // counts as a failure.
                    int returnValue = (int) retval.Value;
                    if (returnValue != 0)
                    {
                        LastError = "Stored procedure WMS_SP_CRQ_UpdateTORBEVIKClientUsage failed";
                        dbConnection.Close();
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                LastError = "Failed to add usage to database: " + exception.Message;
                dbConnection.Close();
                return false;
            }
            finally
            {
                dbConnection.Close();
            }
            return true;
        }
    }
}
