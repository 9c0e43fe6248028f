/*
 * A COM-visible FTP and FTPS client that runs every operation in a short-lived application domain.
 * Most methods call Start, which makes a domain and facade through the manager, then forward the
 * call and copy the facade's validation state and last error into this class's statics. After that
 * they call Stop, which unloads the domain. SyncDirectories omits that final Stop, so its domain
 * stays up until a later Stop. Because the results are copied into statics, GetValidationState and
 * GetLastError still answer after the domain is gone.
 */
using System;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [Guid("279D7E8C-0E6F-403B-9C13-C83871EA18AF")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class FTPSClient : IFTPSClient
    {
        /// <summary>
        /// True while a domain is live; Start and Stop both check it, so repeated calls do nothing.
        /// </summary>
        private bool isStarted;
        /// <summary>
        /// The parameterless constructor creates the real manager, and the other constructor
        /// accepts any IAppDomainManagerFTPSClient.
        /// </summary>
        private readonly IAppDomainManagerFTPSClient _appDomainManager;
        private IAppDomainFacadeFTPSClient _appDomainFacade;
        /// <summary>
        /// Static, so every instance in the process shares these, and whichever call finishes last
        /// sets them.
        /// </summary>
        static int ValidationState;
        static string LastError;

        public FTPSClient()
        {
            _appDomainManager = new AppDomainManagerFTPSClient();
        }

        public FTPSClient(IAppDomainManagerFTPSClient appDomainManager)
        {
            _appDomainManager = appDomainManager;
        }

        public void Start()
        {
            if (isStarted)
                return;
            // The flag is set only after the manager returns, so a failed Start leaves isStarted
            // false and the next call tries again.
            _appDomainFacade = _appDomainManager.Start();
            isStarted = true;
        }

        public void Stop()
        {
            if (!isStarted)
                return;
            // Unloads the domain; the facade reference is dropped afterwards, so state must be
            // read from it before Stop.
            _appDomainManager.Stop(_appDomainFacade);
            _appDomainFacade = null;

            isStarted = false;
        }

        public void DownloadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            _appDomainFacade.DownloadFile(host, localFile, remoteFile, username, password, usePassive, useSSL);
            // If the facade call above throws, these copies and Stop are skipped. isStarted then
            // stays true, and the next method reuses the same domain.
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
        }
        public void UploadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            _appDomainFacade.UploadFile(host, localFile, remoteFile, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
        }
        public void UploadFileWithProgress(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            _appDomainFacade.UploadFileWithProgress(host, localFile, remoteFile, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
        }

        public string SyncDirectories(string host, string localDir, string remoteDir, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            // Unlike the other methods, this one does not call Stop. The domain stays loaded, and
            // later calls reuse it because isStarted remains true.
            var downloadedFiles = _appDomainFacade.SyncDirectories(host, localDir, remoteDir, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();//Stop is clearing the _appDomainFacade so if stop is before GetLastError then Get Last Error is failing with a null pointer exception
            return downloadedFiles;
        }

        public bool HasFileChanged(string host, string localFilePath, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            var hasFileChanged = _appDomainFacade.HasFileChanged(host, localFilePath, remoteFile, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
            return hasFileChanged;
        }

        public DateTime GetLastModifiedDate(string host, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            var lastModifiedDate = _appDomainFacade.GetLastModifiedDate(host, remoteFile, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
            return lastModifiedDate;
        }

        /// <summary>
        /// Runs the same directory sync as SyncDirectories, but unloads the domain afterwards.
        /// </summary>
        public string DownloadFilesForClient(string host, string localDir, string remoteDir, string username, string password, bool usePassive, bool useSSL)
        {
            Start();
            var downloadedFiles = _appDomainFacade.SyncDirectories(host, localDir, remoteDir, username, password, usePassive, useSSL);
            ValidationState = _appDomainFacade.GetValidateConnectionState();
            LastError = _appDomainFacade.GetLastError();
            Stop();
            return downloadedFiles;
        }

        /// <summary>
        /// Returns the state copied after the most recent completed operation by any instance, or 0
        /// if none has run.
        /// </summary>
        public int GetValidationState()
        {
            return ValidationState;
        }

        public string GetLastError()
        {
            return LastError;
        }


    }
}
