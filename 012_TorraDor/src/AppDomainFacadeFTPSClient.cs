/*
 * Runs FTP and FTPS transfers inside a separate application domain that also hosts a WPF
 * Application on its own STA thread. Each transfer method opens a new connection through
 * VOClientFTPConnector.Connect and then runs one operation on it. Connect and the operation both
 * write a status and an error text through out parameters into the static ValidationState and
 * LastError, so after a call these hold whatever the last step reported.
 * GetValidateConnectionState and GetLastError read those statics back. The statics belong to the
 * domain this object lives in, so each new domain starts again from 1 and an empty string.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using LicenseManager.FTPSClient;
using log4net;
using Priredor.PlantApplications.Log;

namespace TorraDor
{
    [ComVisible(false)]

    public class AppDomainFacadeFTPSClient : MarshalByRefObject, IAppDomainFacadeFTPSClient
    {
        internal AppDomain AppDomain { get; set; }
        private Thread uiThread;

        public void Start()
        {
            var startEvent = new ManualResetEvent(false);
            // Logging is configured in this domain before the UI thread starts.
            LogService.Setup("FTPSClient");
            uiThread = new Thread(() =>
            {
                var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
                app.Startup += (sender, args) =>
                {
                    startEvent.Set();
                };
                app.Run();
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();
            startEvent.WaitOne();
        }

        public void Stop()
        {
            // An exception during shutdown is logged instead of being thrown, so Stop returns
            // normally and the manager still goes on to unload the domain.
            try
            {
                var stopEvent = new ManualResetEvent(false);
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    var app = Application.Current;
                    app.Exit += (sender, args) =>
                    {
                        stopEvent.Set();
                    };
                    app.Shutdown();
                }));
                stopEvent.WaitOne();
                uiThread.Join();
            }
            catch (Exception ex)
            {
                // Builds a root logger at level All directly, without using the LogService
                // configuration, and writes the full exception text to it.
                log4net.Core.ILogger log = new log4net.Repository.Hierarchy.RootLogger(log4net.Core.Level.All);
                ILog logger = new log4net.Core.LogImpl(log);
                LogService.Setup("TorraDor.FTPSClient");
                logger.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Overwritten through the out parameters of every Connect and operation call; starts at 1
        /// in each new domain.
        /// </summary>
        static int ValidationState = 1;
        static string LastError = "";

        public string SyncDirectories(string host, string localDir, string remoteDir, string username, string password, bool usePassive, bool useSSL)
        {
            var downloadedFiles = "";
            try
            {
                // Connect fills both statics, and SyncDirectories then overwrites them with its
                // own state and error.
                var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
                downloadedFiles = client.SyncDirectories(remoteDir, localDir, out ValidationState, out LastError);
            }
            catch(Exception ex)
            {
                LastError = ex.Message.ToString();
                return "";
            }
            return downloadedFiles;
        }

        public bool HasFileChanged(string host, string localFilePath, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            // A fresh connection is made for each call; no client is kept between calls.
            var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
            return client.HasFileChanged(remoteFile, localFilePath, out ValidationState, out LastError);
        }

        public DateTime GetLastModifiedDate(string host, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
            return client.GetLastModifiedDate(remoteFile, out ValidationState, out LastError);
        }

        public void DownloadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
            client.DownloadFile(localFile, remoteFile, out ValidationState, out LastError);
        }

        public void UploadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
            client.UploadFile(localFile, remoteFile, out ValidationState, out LastError);
        }

        public void UploadFileWithProgress(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL)
        {
            var client = VOClientFTPConnector.Connect(host, username, password, usePassive, useSSL, out ValidationState, out LastError);
            client.UploadFileWithProgress(localFile, remoteFile, out ValidationState, out LastError);
        }

        public int GetValidateConnectionState()
        {
            // Returns the value from the most recent Connect or operation in this domain.
            return ValidationState;
        }

        public string GetLastError()
        {
            return LastError;
        }
    }
}
