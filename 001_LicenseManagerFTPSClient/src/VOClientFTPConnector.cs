/*
 * Creates an FTPSClient from connection settings, wraps it in a VOClientFTPDownloader, and returns
 * that together with the client's certificate state and last error through out parameters. The
 * state and error are read right after construction, before any request has run the certificate
 * callback, so they hold the values the constructor just set. Any exception during setup is logged
 * and reported as a null result with a prefixed message.
 */
using LicenseManager.FTPSClient;
using NLog;
using System;


namespace LicenseManager.FTPSClient
{
    public static class VOClientFTPConnector
    {
        /// <summary>
        /// Attempt to connect to FTP server with provided credentials.
        /// Checks the FTP server certificate.
        /// Gets an instance of a downloader class to interact with the server.
        /// </summary>
        public static VOClientFTPDownloader Connect(string host, string username, string password, bool usePassive, bool useSSL,
            out int validationState, out string lastError)
        {
            // The out values get their defaults first, so the catch branch returns state 2 and
            // only has to set the error text.
            validationState = (int)ValidationStateEnum.Denied;
            lastError = "";
            try
            {
                var ftpsClient = new LicenseManager.FTPSClient.FTPSClient(host, username, password, usePassive, useSSL);

                var newDownloader = new VOClientFTPDownloader(ftpsClient);
                validationState = ftpsClient.GetValidateConnectionState();
                lastError = ftpsClient.GetLastError();
                return newDownloader;
            }
            catch (Exception ex)
            {
                lastError = "Error connecting to FTP server: " + ex.Message;
                Logger.Error(lastError);
                // A null return is the only failure signal, and callers must check it together
                // with lastError.
                return null;
            }
        }

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Flag-like values, with Unknown as 0 and the others as powers of two. In this class only
        /// Denied is used, as the default out state.
        /// </summary>
        private enum ValidationStateEnum : int
        {
            Unknown = 0,
            Allowed = 1,
            Denied = 2,
            UnsecureRevoked = 4,
            UnsecureExpired = 8,
            UnsecureNameMismatch = 16,
            UnsecureChainError = 32,
        }
    }
}
