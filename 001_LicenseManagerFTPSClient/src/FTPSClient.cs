/*
 * Wraps FtpWebRequest to list, size, timestamp, download, upload, rename and delete files on one
 * server, and tracks whether that server's TLS certificate was accepted. Every operation builds a
 * fresh request through CreateRequest, which joins the configured host with the remote path and
 * applies the stored credentials, SSL, binary and passive settings. The constructor sets up NLog
 * and adds a handler to the process-wide certificate validation callback. That handler records its
 * verdict in the static ValidationState and ErrorMessage fields, which GetValidateConnectionState
 * and GetLastError later read. Transfers report percentages through ProgressChanged, and the
 * download and upload methods retry up to three times.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using NLog.Config;
using NLog.Targets;


namespace LicenseManager.FTPSClient
{
    /// <summary>
    /// The certificate state is held in static fields, so all instances share it and each new
    /// instance resets it.
    /// </summary>
    public class FTPSClient : IFTPSClient
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        private readonly string host;
        private readonly string user;
        private readonly string pass;
        private readonly bool usePassive;
        /// <summary>
        /// Used only by DownloadFile, whose using block assigns and then disposes it; the other
        /// transfer methods declare their own local stream of the same name.
        /// </summary>
        private Stream ftpStream;
        /// <summary>
        /// The constructor always overwrites this initial value with its useSSLmode argument.
        /// </summary>
        private readonly bool useSSL = true;
        /// <summary>
        /// Chunk size in bytes for every read and write loop, and the size of the progress steps.
        /// </summary>
        private int bufferSize = 2048;
        /// <summary>
        /// Written by the certificate callback and by GetDirectoryNames when it sees a 534 reply;
        /// it starts as Denied until a handshake or that reply changes it.
        /// </summary>
        private static ValidationStateEnum ValidationState;
        /// <summary>
        /// Holds the Errorcodes member name, or the bare number, that ValidateFTPConnection last
        /// mapped.
        /// </summary>
        private static string ErrorMessage;

        /// <summary>
        /// Event triggered when the progress of an upload/download operation updates.
        /// </summary>
        public event EventHandler<int> ProgressChanged;

        /// <summary>
        /// Every call replaces the global NLog configuration and adds one more handler to
        /// ServicePointManager.ServerCertificateValidationCallback, so the handlers of earlier
        /// instances stay registered.
        /// </summary>
        public FTPSClient(string hostName, string userName, string password, bool passiveMode, bool useSSLmode)
        {
            this.SetupLogger();

            this.user = userName;
            this.pass = password;
            this.host = hostName;
            this.usePassive = passiveMode;
            this.useSSL = useSSLmode;
            // Resets the shared state, so a reading taken before any request is made shows Denied
            // with an empty message.
            ValidationState = ValidationStateEnum.Denied;
            ErrorMessage = "";

            ServicePointManager.CheckCertificateRevocationList = true;
            // Returning true accepts the certificate and returning false aborts the TLS handshake,
            // so the request then fails with an exception.
            ServicePointManager.ServerCertificateValidationCallback += (Object sender, X509Certificate certificate, X509Chain chain,
                SslPolicyErrors sslPolicyErrors) =>
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
                chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EntireChain;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;

                Logger.Info("Validating server certificate...");

                // Only a certificate with no policy error at all is accepted and marked Allowed.
                if (sslPolicyErrors == SslPolicyErrors.None)
                {
                    ValidationState = ValidationStateEnum.Allowed;
                    return true;
                }

                // For chain errors the state is rebuilt from each chain status in turn, so only
                // the last status in the array decides the final state.
                if (sslPolicyErrors == SslPolicyErrors.RemoteCertificateChainErrors)
                {
                    foreach (X509ChainStatus chainStatus in chain.ChainStatus)
                    {
                        ValidationState = ValidateFTPConnection((int)chainStatus.Status);
                    }
                }
                else
                {
                    // Name mismatch, a missing certificate or a combination of errors is mapped
                    // from the SslPolicyErrors value itself.
                    ValidationState = ValidateFTPConnection((int)sslPolicyErrors);
                }
                // Every case that reaches this point rejects the certificate, even if the mapped
                // state names a specific reason.
                return false;
            };
        }

        /// <summary>
        /// Configure the logger for the ftps client.
        /// </summary>
        private void SetupLogger()
        {
            // Get LocalApplicationData
            String localAppdataPath =
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Priredor\NortaRex Client\logs";
            // Setup log file name e.g. FTPSClient.log
            String logFileName = localAppdataPath + @"\FTPSClient.log";

            // Ensure folder exist
            Directory.CreateDirectory(localAppdataPath);

            // Setup log configuration
            LoggingConfiguration logConfiguration = new LoggingConfiguration();
            // Log File target with daily archive
            FileTarget fileTarget = new FileTarget("fileLogger")
            {
                FileName = logFileName,
                Layout = "${longdate} | ${level:uppercase=true} | ${logger} | ${message} ${exception}",
                ArchiveFileName = localAppdataPath + @"\archived\FTPSClient.{#}.log",
                ArchiveNumbering = ArchiveNumberingMode.Rolling,
                ArchiveEvery = FileArchivePeriod.Day,
                MaxArchiveFiles = 7,
                Encoding = Encoding.UTF8,
            };
            // Console target
            ConsoleTarget consoleTarget = new ConsoleTarget("consoleLogger")
            {
                Layout = "${longdate} | ${level:uppercase=true} | ${logger} | ${message}"
            };

            // Add targets
            logConfiguration.AddTarget(fileTarget);
            logConfiguration.AddTarget(consoleTarget);
            // Add rules
            logConfiguration.AddRule(NLog.LogLevel.Info, NLog.LogLevel.Fatal, fileTarget);
            // The file receives Info and above, while the console also receives Debug, so the
            // "Creating FTP Request" and upload-attempt messages appear only on the console.
            logConfiguration.AddRule(NLog.LogLevel.Debug, NLog.LogLevel.Fatal, consoleTarget);
            // Set Configuration
            LogManager.Configuration = logConfiguration;
        }

        /***************************************************************/
        /* Helper functions                                            */
        /***************************************************************/

        /// <summary>
        /// Check if NortaRex is anabble to connect via FTPS.
        /// Detected error are included the codes listed below.
        /// </summary>
        private ValidationStateEnum ValidateFTPConnection(int errorNum)
        {
            // Maps a raw value, either an X509ChainStatusFlags value or an SslPolicyErrors value
            // from the callback, onto a ValidationStateEnum. It also stores a readable form of the
            // value in ErrorMessage as a side effect.
            ValidationStateEnum validstate = ValidationStateEnum.Denied;
            // Returns null when no Errorcodes member has this value, which the fallback below
            // handles.
            String errString = Enum.GetName(typeof(Errorcodes), errorNum);
            // Three chain-related codes collapse into the same UnsecureChainError state, so
            // callers cannot tell them apart afterwards.
            switch (errorNum)
            {
                case (int)Errorcodes.UnsecureExpired:
                    validstate = ValidationStateEnum.UnsecureExpired;
                    break;
                case (int)Errorcodes.UnsecureRevoked:
                    validstate = ValidationStateEnum.UnsecureRevoked;
                    break;
                case (int)Errorcodes.UnsecureNameMismatch:
                    validstate = ValidationStateEnum.UnsecureNameMismatch;
                    break;
                case (int)Errorcodes.UnsecureNameMismatch_UnsecureChainError:
                    validstate = ValidationStateEnum.UnsecureChainError;
                    break;
                case (int)Errorcodes.UnsecureChainError:
                    validstate = ValidationStateEnum.UnsecureChainError;
                    break;
                case (int)Errorcodes.UnsecurePartialChainError:
                    validstate = ValidationStateEnum.UnsecureChainError;
                    break;
                case (int)Errorcodes.NotSelected:
                    validstate = ValidationStateEnum.Denied;
                    break;

                // Any value not listed, including combined flag values without their own
                // Errorcodes member, becomes Unknown.
                default:
                    validstate = ValidationStateEnum.Unknown;
                    break;
            }
            // An unnamed value is stored as its decimal text, so ErrorMessage is never null after
            // this method runs.
            if (errString == null) { errString = errorNum.ToString(); }
            ErrorMessage = errString;

            return validstate;
        }


        /***************************************************************/
        /* Public functions                                            */
        /***************************************************************/


        public void DeleteFile(String deleteFile)
        {
            // A failure is logged with the file name and rethrown unchanged, and nothing is
            // retried.
            try
            {
                // Create FTP request
                FtpWebRequest request = CreateRequest(deleteFile);
                request.Method = WebRequestMethods.Ftp.DeleteFile;

                // Get the web response
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    Logger.Info("File deleted: {0}", deleteFile);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex, "Failed to delete file: {0}", deleteFile);
                throw;
            }
        }


        /// <summary>
        /// Runs synchronously on the calling thread, blocking in Thread.Sleep between attempts. On
        /// the third failure the last exception is rethrown to the caller.
        /// </summary>
        public void DownloadFileAsync(string localFile, string remoteFile)
        {
            Logger.Info("Starting async download: {0} -> {1}", remoteFile, localFile);

            int retries = 0;

            // IOExceptions wait 2 seconds before the next attempt, other exceptions 1 second; both
            // count toward the 3 attempts.
            while (retries < 3)
            {
                try
                {
                    // No Method is set, so FtpWebRequest's default download method is used.
                    FtpWebRequest request = CreateRequest(remoteFile);

                    // FileMode.Create truncates the local file on every attempt, so a retry starts
                    // the file from zero rather than resuming.
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    using (Stream ftpStream = response.GetResponseStream())
                    using (FileStream localStream = new FileStream(localFile, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        byte[] buffer = new byte[bufferSize];
                        int bytesRead;
                        // Sends a separate SIZE request while this download's response is still
                        // open.
                        long totalBytes = 0, fileSize = this.GetFileSize(remoteFile);

                        while ((bytesRead = ftpStream.Read(buffer, 0, bufferSize)) > 0)
                        {
                            localStream.Write(buffer, 0, bytesRead);
                            totalBytes += bytesRead;

                            // Integer percentage of the server-reported size: 1024 of 2048 bytes
                            // gives 50. A size of 0 with data read throws DivideByZeroException,
                            // which the general catch counts as a failed attempt.
                            int progress = (int)((totalBytes * 100) / fileSize);
                            ProgressChanged?.Invoke(this, progress);
                        }

                        // Sent after the loop so that listeners always see a final 100, even for
                        // an empty file.
                        ProgressChanged?.Invoke(this, 100);
                    }

                    Logger.Info("Download complete: {0}", localFile);

                    break; // Exit loop on success
                }
                catch (IOException ex)
                {
                    // IOException covers local file errors such as a locked target, while
                    // WebException from the request falls to the general catch below.
                    retries++;
                    Logger.Error("File is in use: {0}", ex.Message);

                    // Counting happens here, so three failures of either kind in any mix end the
                    // loop by rethrowing.
                    if (retries == 3)
                    {
                        throw;
                    }

                    // Wait a bit and retry
                    Thread.Sleep(2000);
                }
                catch (Exception ex)
                {
                    // Each failure logs a warning, and only the third one also logs an error
                    // before rethrowing.
                    retries++;
                    Logger.Warn("Download failed (attempt {0}): {1}", retries, ex.Message);

                    if (retries == 3)
                    {
                        Logger.Error("Download failed after {0} attempts: {1}", 3, remoteFile);
                        throw;
                    }

                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Sends a SIZE command and returns the length the server reports in the response.
        /// </summary>
        public long GetFileSize(string remoteFile)
        {
            FtpWebRequest request = this.CreateRequest(remoteFile);

            // SIZE is the raw FTP command and equals WebRequestMethods.Ftp.GetFileSize.
            request.Method = "SIZE";

            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
            {
                return response.ContentLength;
            }
        }

        /// <summary>
        /// Download a file
        /// </summary>
        /// <param name="localFile">Path of the local file</param>
        /// <param name="remoteFile">Path of the remote file (on the ftps site)</param>
        public async Task DownloadFile(String localFile, String remoteFile)
        {
            try
            {
                // Create FTP request
                FtpWebRequest request = CreateRequest(remoteFile);
                // Both values are in milliseconds: 120 s for the response and 60 s for each stream
                // read or write.
                request.Timeout = 120000; // Set the timeout to 120 seconds
                request.ReadWriteTimeout = 60000; // Set read timeout

                request.KeepAlive = true;
                // Unlike DownloadFileAsync, this method makes a single attempt and rethrows the
                // first failure after logging it.
                request.Method = WebRequestMethods.Ftp.DownloadFile;

                // Get the web response
                using (FtpWebResponse response = (FtpWebResponse)await request.GetResponseAsync())
                using (ftpStream = response.GetResponseStream())
                using (FileStream localStream = new FileStream(localFile, FileMode.Create))
                {
                    byte[] buffer = new byte[bufferSize];

                    int bytesRead;
                    long totalBytes = 0;
                    // This SIZE call is synchronous inside the async method and blocks until the
                    // server answers.
                    long fileSize = this.GetFileSize(remoteFile);


                    while ((bytesRead = await ftpStream.ReadAsync(buffer, 0, bufferSize)) > 0)
                    {
                        // Write to local stream
                        await localStream.WriteAsync(buffer, 0, bytesRead);
                        totalBytes += bytesRead;

                        // Computed the same way as in DownloadFileAsync, so the same zero-size
                        // behavior applies.
                        int progress = (int)((totalBytes * 100) / fileSize);

                        ProgressChanged?.Invoke(this, progress);
                    }

                    ProgressChanged?.Invoke(this, 100);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.ToString());
                throw;
            }
        }


        /// <summary>
        /// Blocks the caller and makes up to three attempts with a 1 s pause between them. Each
        /// attempt reopens the local file and sends it again from the start.
        /// </summary>
        public void UploadFile(String localFile, String remoteFile)
        {
            int retries = 0;
            bool success = false;

            Logger.Info("Starting upload: {0} -> {1}", localFile, remoteFile);

            while (retries < 3)
            {
                try
                {
                    // Incremented at the start of each attempt, so on the first attempt the Debug
                    // and Warn messages report 1.
                    retries++;

                    // Create FTP request
                    FtpWebRequest request = CreateRequest(remoteFile);
                    request.KeepAlive = true;
                    request.Method = WebRequestMethods.Ftp.UploadFile;

                    // Get the stream to request
                    using (Stream ftpStream = request.GetRequestStream())
                    using (FileStream localStream = new FileStream(localFile, FileMode.Open))
                    {
                        byte[] buffer = new byte[this.bufferSize];
                        int bytesRead = 0;
                        long totalBytes = 0;
                        // The local length is the denominator; an empty file skips the loop and so
                        // never divides by zero.
                        long fileSize = localStream.Length;
                        Logger.Debug("Upload attempt {0} for file: {1}", retries, localFile);

                        // Read/Write stream till the end of the file
                        while ((bytesRead = localStream.Read(buffer, 0, this.bufferSize)) != 0)
                        {
                            ftpStream.Write(buffer, 0, bytesRead);
                            totalBytes += bytesRead;

                            // For example, a 10,000-byte file with 2048-byte chunks reports 20,
                            // 40, 61, 81 and then 100.
                            int progress = (int)((totalBytes * 100) / fileSize);

                            ProgressChanged?.Invoke(this, progress);
                        }

                        // Raised once more after the loop, so a file whose size is an exact
                        // multiple of the buffer reports 100 twice.
                        ProgressChanged?.Invoke(this, 100);
                    }

                    Logger.Info("Upload successful: {0} -> {1}", localFile, remoteFile);
                    success = true;

                    break;
                }
                catch (Exception ex)
                {
                    Logger.Warn("Upload attempt {0} failed for {1}. Retrying... Error: {2}", retries, localFile, ex.Message);

                    // A missing local file throws FileNotFoundException from FileMode.Open, which
                    // is retried like any other error.
                    if (retries >= 3)
                    {
                        Logger.Error("Upload failed after {0} attempts for file: {1}. Exception: {2}", 3, localFile, ex);

                        throw;
                    }

                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Helper to create a FTP request
        /// </summary>
        /// <param name="fileName">Name of the remote file</param>
        private FtpWebRequest CreateRequest(String fileName)
        {
            Logger.Debug("Creating FTP Request: {0}", this.host + fileName);
            FtpWebRequest request = (FtpWebRequest)FtpWebRequest.Create(this.host + fileName);
            request.Credentials = new NetworkCredential(this.user, this.pass);
            request.EnableSsl = this.useSSL;
            // Binary mode keeps the bytes of every transfer unchanged, with no line-ending
            // conversion.
            request.UseBinary = true;
            request.UsePassive = this.usePassive;

            return request;
        }

        /// <summary>
        /// Get the file modified date
        /// </summary>
        /// <param name="fileName">Name of the remote file</param>
        public DateTime GetFileLastModifiedDate(String fileName)
        {
            try
            {
                FtpWebRequest request = CreateRequest(fileName);
                request.KeepAlive = true;
                // Sends MDTM; the timestamp comes from the response's LastModified property.
                request.Method = WebRequestMethods.Ftp.GetDateTimestamp;

                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    return response.LastModified;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Rename a remote file
        /// </summary>
        /// <param name="remoteFile">Name of the remote file</param>
        /// <param name="newFileName">New name of the remote file</param>
        public void RenameFile(String remoteFile, String newFileName)
        {
            try
            {
                // Create FTP request
                FtpWebRequest request = CreateRequest(remoteFile);
                request.KeepAlive = true;
                request.Method = WebRequestMethods.Ftp.Rename;
                // The remote file keeps its directory only if the server reads newFileName
                // relative to it.
                request.RenameTo = newFileName;

                // Get the web response
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    Logger.Info("File renamed: {0} -> {1}", remoteFile, newFileName);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary> 
        /// Get the names of all the files in a single directory 
        /// </summary> 
        /// <param name="directory">Remote directory not including the base path</param> 
        /// <returns>Array of file names</returns> 
        public String[] GetDirectoryNames(String directory)
        {
            Logger.Info("Retrieving directory listing for: {0}", directory);

            // Create FTP request
            FtpWebRequest request = CreateRequest(directory);
            // KeepAlive false closes the control connection once the listing ends.
            request.KeepAlive = false;
            request.Method = WebRequestMethods.Ftp.ListDirectory;

            List<String> fileNames = new List<String>();

            try
            {
                // Get the web response 
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                using (StreamReader fileNameReader = new StreamReader(responseStream, Encoding.UTF8, true, 4096))
                {
                    while (!fileNameReader.EndOfStream)
                    {
                        string line = fileNameReader.ReadLine();
                        // Blank lines are dropped, so an empty directory returns an empty array,
                        // never null.
                        if (!string.IsNullOrWhiteSpace(line))
                        {
                            fileNames.Add(line);
                        }
                    }
                }

                Logger.Info("Successfully retrieved directory listing for: {0}", directory);
            }
            catch (OutOfMemoryException ex)
            {
                Logger.Error(ex, "OutOfMemoryException while retrieving directory listing for {0}", directory);
                throw;
            }
            catch (Exception ex)
            {
                // A 534 reply is detected only by the "(534)" text in the exception message. It
                // sets the shared state to Denied and ErrorMessage to the NotSelected member name
                // before rethrowing.
                if (ex.Message.Contains("(534)"))
                {
                    // fix error code 534 reporting "Policy Required"
                    ValidationState = ValidateFTPConnection((int)Errorcodes.NotSelected);
                }

                Logger.Warn("Failed to retrieve directory listing for {0}. Error: {1}", directory, ex.Message);
                throw;
            }

            return fileNames.ToArray();
        }

        /// <summary>
        /// Returns the current state of the connection.
        /// </summary>
        /// <returns>Special enum</returns>
        public int GetValidateConnectionState()
        {
            // Returns the shared state as its underlying integer, whichever instance changed it
            // last.
            return (int)ValidationState;
        }

        /// <summary>
        /// Returns the last error message.
        /// </summary>
        /// <returns>Error message</returns>
        public string GetLastError()
        {
            return ErrorMessage;
        }

    } // class
} // namespace
