/*
 * Tests whether a SQL Server can be reached with the stored credentials and reduces the outcome to
 * one numeric state. The constructor only stores server, database, login and password.
 * ValidateSQLConnection first opens an encrypted connection that validates the certificate. It
 * maps any SqlException number through Errorcodes to ValidationStateEnum, and on certificate
 * failures it retries through OpenSqlUnsecureConnection. The outcome text is kept in ErrorMessage
 * and read through GetLastError, so it reflects only the latest call.
 */
using LicenseManager.SQLClient;
using System;
using System.Data.SqlClient;
using System.Net.Security;
using System.Security;
using System.Security.Authentication;

namespace LicenseManager.SQLClient
{
    public class SQLClient : ISQLClient
    {
        #region Private enumerators
        /// <summary>
        /// These values, cast to int, are what ValidateSQLConnection returns; only one value is
        /// returned per call, never a combination.
        /// </summary>
        private enum ValidationStateEnum
        {
            Unknown = 0,
            Allowed = 1,
            Denied = 2,
            UnsecureRevoked = 4,
            UnsecureExpired = 8,
            UnsecureNameMismatch = 16,
            UnsecureChainError = 32
        }

        /// <summary>
        /// Values compared against SqlException.Number in the switch; their names also become the
        /// prefix of ErrorMessage through Enum.GetName.
        /// </summary>
        private enum Errorcodes
        {
            Unknown = 0,
            Allowed = 1,
            Denied = 18456,
            UnsecureRevoked = 4,
            UnsecureExpired = -2146893016,
            /// <summary>
            /// A second number that maps to the same expired state, so both reach the same retry
            /// path.
            /// </summary>
            UnsecureExpired2 = -2146869244,
            UnsecureNameMismatch = -2146893022,
            UnsecureChainError = -2146893019
        }
        #endregion

        #region Private variables
        private string ServerIP;
        private string DatabaseName;
        private string Login;
        private string Password;
        /// <summary>
        /// Holds the text of the latest ValidateSQLConnection call; it is null until the first
        /// call.
        /// </summary>
        private string ErrorMessage;
        #endregion

        #region Constructor
        /// <summary>
        /// Prove the SQL connectivity gateway by supplying server, login, and password
        /// </summary>
        /// <param name="strServer"></param>
        /// <param name="strDatabaseName"></param>
        /// <param name="strLogin"></param>
        /// <param name="strPassword"></param>
        public SQLClient(string strServer, string strDatabaseName, string strLogin, string strPassword)
        {
            // Values are stored without checks; a null password only fails inside
            // ValidateSQLConnection, where the outer catch turns it into Unknown.
            ServerIP = strServer;
            DatabaseName = strDatabaseName;
            Login = strLogin;
            Password = strPassword;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Validate the connection to the SONAR SQL server:
        /// 0 = Unknown error
        /// 1 = Connectivity allowed
        /// 2 = Validation denied
        /// 4 = Unsecure, certificate revoked
        /// 8 = Unsecure, certificate expired
        /// 16 = Unsecure, certificate name mismatch
        /// 32 = Unsecure, certificate chain error
        /// </summary>
        /// <returns></returns>
        public int ValidateSQLConnection()
        {
            // Cleared first so a successful call leaves GetLastError returning an empty string.
            ErrorMessage = "";
            // Every path below assigns a new state, so this starting value is always replaced.
            ValidationStateEnum validationState = ValidationStateEnum.Denied;

            try
            {
                // A null password throws here, and the outer catch handles it.
                SecureString securePassword = ConvertToSecureString(Password);
                SqlCredential credential = new SqlCredential(Login, securePassword);

                // Encrypt with TrustServerCertificate false makes the first attempt fail on
                // certificate problems; the retry relies on that failure to tell those cases
                // apart.
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
                {
                    DataSource = ServerIP,
                    InitialCatalog = DatabaseName,
                    Encrypt = true,
                    TrustServerCertificate = false
                };

                using (SqlConnection connection = new SqlConnection(builder.ToString()))
                {
                    // Login and password travel through SqlCredential, not the connection string,
                    // which contains no user fields.
                    connection.Credential = credential;

                    try
                    {
                        connection.Open();
                        validationState = ValidationStateEnum.Allowed;
                    }
                    catch (SqlException se)
                    {
                        // Computed before the switch; for a number not in Errorcodes, GetName
                        // returns null, and the default branch replaces it with "Unknown".
                        string error = Enum.GetName(typeof(Errorcodes), se.Number);

                        // Example: Number -2146869244 matches UnsecureExpired2, so the state
                        // becomes UnsecureExpired (8) and error stays "UnsecureExpired2".
                        switch (se.Number)
                        {
                            case (int)Errorcodes.UnsecureExpired:
                            case (int)Errorcodes.UnsecureExpired2:
                                validationState = ValidationStateEnum.UnsecureExpired;
                                break;

                            case (int)Errorcodes.UnsecureNameMismatch:
                                validationState = ValidationStateEnum.UnsecureNameMismatch;
                                break;

                            case (int)Errorcodes.UnsecureChainError:
                                validationState = ValidationStateEnum.UnsecureChainError;
                                break;

                            case (int)Errorcodes.UnsecureRevoked:
                                validationState = ValidationStateEnum.UnsecureRevoked;
                                break;

                            case (int)Errorcodes.Denied:
                                validationState = ValidationStateEnum.Denied;
                                break;

                            default:
                                validationState = ValidationStateEnum.Unknown;
                                error = Enum.GetName(typeof(Errorcodes), (int)Errorcodes.Unknown);
                                break;
                        }

                        // Only certificate failures are retried; Denied and Unknown are final
                        // after the first attempt.
                        if (validationState == ValidationStateEnum.UnsecureExpired ||
                            validationState == ValidationStateEnum.UnsecureRevoked ||
                            validationState == ValidationStateEnum.UnsecureNameMismatch ||
                            validationState == ValidationStateEnum.UnsecureChainError)
                        {
                            if (!OpenSqlUnsecureConnection(connection, builder, error))
                            {
                                // If the relaxed retry also fails, the server is reported as
                                // Denied (2) instead of the certificate state.
                                validationState = ValidationStateEnum.Denied;
                            }
                        }

                        // The message is also built when a certificate state survives the retry,
                        // since that state is not Allowed.
                        if (validationState != ValidationStateEnum.Allowed)
                        {
                            // For example, "UnsecureExpired2 - " followed by each SqlError of the
                            // exception, separated by ", ".
                            ErrorMessage = error + " - ";
                            for (int errorIndex = 0; errorIndex < se.Errors.Count; errorIndex++)
                            {
                                if (errorIndex > 0)
                                {
                                    ErrorMessage += ", ";
                                }
                                ErrorMessage += se.Errors[errorIndex];
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Covers non-SQL exceptions from the first Open or from the retry; the
                        // state becomes Unknown (0).
                        validationState = ValidationStateEnum.Unknown;
                        ErrorMessage = e.Message;
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures before opening, such as building the credential or the
                // connection.
                validationState = ValidationStateEnum.Unknown;
                ErrorMessage = e.Message;
            }
            return (int)validationState;
        }

        /// <summary>
        /// Returns whatever the latest ValidateSQLConnection left, or null before any call.
        /// </summary>
        public string GetLastError() { return ErrorMessage; }
        #endregion

        #region Private methods
        /// <summary>
        /// Open a secure connection w/o impacts
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="state"></param>
        private static void OpenSqlSecureConnection(SqlConnection connection, string state)
        {
            connection.Open();
        }
        /// <summary>
        /// Attempt to connect using an unsecure policy to get connectivity, without sending the login to the unverified server;
        /// the server refusing the empty login shows it is reached. Full exception handling in place
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="builder"></param>
        /// <param name="error"></param>
        /// <returns></returns>
        private bool OpenSqlUnsecureConnection(SqlConnection connection, SqlConnectionStringBuilder builder, string error)
        {
            // Stays false unless the server was reached by either path below.
            bool success = false;
            builder.TrustServerCertificate = true;  // Always set this if running a "unsecure" connection

            // Need to destroy & recreate connection by inserting the new builder string
            connection.ConnectionString = builder.ToString();
            // With neither a credential nor user fields in the connection string, the login
            // attempt carries no password.
            connection.Credential = null;

            try
            {
                connection.Open();
                success = true;
            }
            catch (SqlException se) when (se.Number == (int)Errorcodes.Denied)
            {
                // A Denied number still proves the server answered, so it counts as reachable; any
                // other SqlException falls to the next catch and returns false.
                success = true;
            }
            catch (Exception e)
            {
                // Returning false makes the caller downgrade its state to Denied.
                ErrorMessage = e.Message;
            }

            return success;
        }
        private static SecureString ConvertToSecureString(string password)
        {
            var securePassword = new SecureString();

            foreach (char c in password)
            {
                securePassword.AppendChar(c);
            }

            // SqlCredential requires a read-only SecureString, so this must come before the
            // SqlCredential is built.
            securePassword.MakeReadOnly();

            return securePassword;
        }
        #endregion
    }
}
