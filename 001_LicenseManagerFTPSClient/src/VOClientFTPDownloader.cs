/*
 * Keeps local ZIP and Background folders in step with a remote FTPS directory, and uploads,
 * downloads and checks single files through the injected IFTPSClient while a ProgressView is
 * shown. One ProgressViewModel, built in the constructor, backs every window and is fed by the
 * client's ProgressChanged event. A sync lists the remote directory, keeps plain .zip/.jpg/.jpeg
 * names, downloads those missing or not newest locally, then deletes local files no longer listed.
 * After client calls the methods copy GetValidateConnectionState and GetLastError into their out
 * parameters.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using LicenseManager.Client.Commons.Localization;
using LicenseManager.Client.Commons.Wpf;
using LicenseManager.FTPSClient.ProgressDialog;
using NLog;
using System;

namespace LicenseManager.FTPSClient
{
    enum Errorcodes
    {
        Unknown = 0x00000010,
        Allowed = 0x00000000,
        NotSignatureValid = 0x00000008,
        UnsecureRevoked = 0x00000004,
        UnsecureExpired = 0x00000001,
        UnsecureNameMismatch = 0x00000002,
        UnsecureChainError = 0x00000020,
        UnsecurePartialChainError = 0x00010000,
        UnsecureNameMismatch_UnsecureChainError = 0x00000006,
        NotSelected = 534
    };

    public class VOClientFTPDownloader : IVOClientFTPDownloader
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly IFTPSClient FTPSClient;
        /// <summary>
        /// Shared by every ProgressView this class opens, so progress from any transfer lands in
        /// the same view model.
        /// </summary>
        private readonly ProgressViewModel progressViewModel;
        public VOClientFTPDownloader(IFTPSClient ftpsClient)
        {
            FTPSClient = ftpsClient;
            progressViewModel = new ProgressViewModel(new Localizations());
            // The handler is attached for the lifetime of this object and is never detached.
            FTPSClient.ProgressChanged += FTPSClient_ProgressChanged;
        }

        /// <summary>
        /// Returns the downloaded names joined by ';', for example "a.zip;b.jpg", or "" when the
        /// remote listing throws. The local ZIP and Background subfolders must already exist, since
        /// Directory.GetFiles throws otherwise.
        /// </summary>
        public string SyncDirectories(string remoteDir, string localDir, out int validationState, out string lastError)
        {
            var imgExtensions = new List<string> { ".jpg", ".jpeg" };
            ProgressView progressView = null;
            UiThread.Run(() =>
            {
                progressView = new ProgressView
                {
                    WindowStyle = WindowStyle.None,
                    DataContext = progressViewModel,
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.Manual
                };
                progressViewModel.Title = "Downloading from FTP";
                var torbevikClientScreen = WindowHelper.GetTorbevikClientScreen();
                WindowHelper.CenterWindowOnScreen(progressView, torbevikClientScreen);
                progressView.Show();
            }, true);
            string[] remoteFiles;
            try
            {
                remoteFiles = FTPSClient.GetDirectoryNames(remoteDir);
            }
            catch (Exception e)
            {
                // HandleError sets both out values, so the caller gets a state and error text even
                // though no listing was obtained.
                HandleError(e, out validationState, out lastError);
                return "";
            }

            // Keeps bare file names with a case-sensitive .zip, .jpg or .jpeg extension; for
            // instance "sub/a.zip", ".." and "b.JPG" are all dropped.
            remoteFiles = remoteFiles.Where(x => IsPlainFileName(x) && !string.IsNullOrEmpty(Path.GetExtension(x)) && (imgExtensions.Contains(Path.GetExtension(x)) || Path.GetExtension(x) == ".zip")).ToArray();
            var localDirZip = Path.Combine(localDir, "ZIP");
            var localDirImg = Path.Combine(localDir, "Background");

            // Directory.GetFiles runs now while Select and Where are deferred, so later
            // enumerations filter this snapshot taken before any download, and freshly downloaded
            // files never become delete candidates.
            var localFilesZip = Directory.GetFiles(localDirZip).Select(Path.GetFileName).Where(x => x.EndsWith(".zip"));
            var localFilesImg = Directory.GetFiles(localDirImg).Select(Path.GetFileName).Where(x => imgExtensions.Contains(Path.GetExtension(x)));

            var filesToDownload = remoteFiles
                .Where(file => ShouldDownloadFile(file, remoteDir, localDirZip, localDirImg, imgExtensions, localFilesZip, localFilesImg)).ToList();

            foreach (var file in filesToDownload)
            {
                // Zip names go to the ZIP folder; every other kept name is .jpg or .jpeg and goes
                // to Background.
                var localFile = Path.Combine(Path.GetExtension(file) == ".zip" ? localDirZip : localDirImg, file);
                var remoteFile = Path.Combine(remoteDir, file);
                DownloadFileWithProgress(localFile, remoteFile, progressView, out validationState, out lastError);
            }


            // Local files whose names are absent from the filtered remote list are deleted; e.g.
            // local "old.zip" goes once the server stops listing it.
            var localFilesToDelete = localFilesZip.Except(remoteFiles).ToList();
            var backgroundFilesToDelete = localFilesImg.Except(remoteFiles).ToList();
            localFilesToDelete.ForEach(file => File.Delete(Path.Combine(localDirZip, file)));
            backgroundFilesToDelete.ForEach(file => File.Delete(Path.Combine(localDirImg, file)));

            var downloadedFiles = string.Join(";", filesToDownload);
            Logger.Info(downloadedFiles);
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
            return downloadedFiles;
        }

      
        public void DownloadFile(string localFile, string remoteFile, out int validationState, out string lastError)
        {
            // Task.Run moves the client's async download onto the thread pool and GetResult blocks
            // until it ends, rethrowing any exception unwrapped rather than as AggregateException.
            Task.Run(() => FTPSClient.DownloadFile(localFile, remoteFile)).GetAwaiter().GetResult();
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
        }

        /// <summary>
        /// Reuses the window created by SyncDirectories, so progressView must not be null because
        /// it is re-centred and shown.
        /// </summary>
        public void DownloadFileWithProgress(string localFile, string remoteFile, ProgressView progressView, out int validationState, out string lastError)
        {
            // Denied (2) is what the caller sees if the try block throws, together with the error
            // text read before the attempt.
            validationState = (int)ValidationStateEnum.Denied;
            lastError = "";
            lastError = FTPSClient.GetLastError();
            UiThread.Run(() =>
            {
                progressViewModel.Title = "Downloading";
                var torbevikClientScreen = WindowHelper.GetTorbevikClientScreen();
                WindowHelper.CenterWindowOnScreen(progressView, torbevikClientScreen);
                progressView.Show();
            }, true);
            try
            {
                // Exceptions are shown in the progress view and not rethrown, so one failed file
                // does not stop the remaining downloads in SyncDirectories.
                FTPSClient.DownloadFileAsync(localFile, remoteFile);
                validationState = FTPSClient.GetValidateConnectionState();
                lastError = FTPSClient.GetLastError();
            }
            catch (Exception ex)
            {
                progressViewModel.ShowErrorMessage(ex);
            }
        }

        private void FTPSClient_ProgressChanged(object sender, int e)
        {
            progressViewModel.Progress = e;
        }

        public void UploadFile(string localFile, string remoteFile, out int validationState, out string lastError)
        {
            FTPSClient.UploadFile(localFile, remoteFile);
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
        }
        public bool HasFileChanged(string remoteFile, string localFilePath, out int validationState, out string lastError)
        {
            // True only when the remote modification time is strictly later than the local last
            // write time; equal times count as unchanged.
            var changed = FTPSClient.GetFileLastModifiedDate(remoteFile).CompareTo(File.GetLastWriteTime(localFilePath)) > 0;
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
            return changed;
        }

        public System.DateTime GetLastModifiedDate(string remoteFile, out int validationState, out string lastError)
        {
            var lastDate = FTPSClient.GetFileLastModifiedDate(remoteFile);
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
            return lastDate;
        }
        /// <summary>
        /// Renames remote files sharing the local file's extension first, then uploads with a
        /// progress window; on failure the view model shows the error and lastError holds the
        /// exception message.
        /// </summary>
        public void UploadFileWithProgress(string localFile, string remoteFile, out int validationState, out string lastError)
        {
            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
            var validExtensions = new[] { ".zip", ".jpeg", ".jpg" };

            //USE-Case RF Uploaden. Jeder Upload muss eine neue Version haben. Deshalb muss vorher die Folgenummer der alten Datei angepasst werden. Torbevik Online holt sich die Datei immer anhand der letzten Änderung. 
            if (validExtensions.Contains(Path.GetExtension(localFile)))
            {
                var files = FTPSClient.GetDirectoryNames(Path.GetDirectoryName(remoteFile)).ToList().Where(x => Path.GetExtension(x) == Path.GetExtension(localFile));
                foreach (var file in files)
                {
                    var now = DateTime.Now;
                    var directory = Path.GetDirectoryName(remoteFile);
                    // Example: "lic.zip" becomes "<yyyyMMddHHmmss>_lic.oldzip", with the timestamp
                    // taken per file from DateTime.Now in local time.
                    FTPSClient.RenameFile($"{directory}/{file}", $"{now:yyyyMMddHHmmss}_{Path.GetFileNameWithoutExtension(file)}.old{Path.GetExtension(file).Replace(".", "")}");
                }
            }

            ProgressView progressView = null;
            UiThread.Run(() =>
            {
                progressView = new ProgressView
                {
                    WindowStyle = WindowStyle.None,
                    DataContext = progressViewModel,
                    Topmost = true,
                    WindowStartupLocation = WindowStartupLocation.Manual
                };
                progressViewModel.Title = "Uploading";
                var torbevikClientScreen = WindowHelper.GetTorbevikClientScreen();
                WindowHelper.CenterWindowOnScreen(progressView, torbevikClientScreen);
                progressView.Show();
            }, true);
            try
            {
                FTPSClient.UploadFile(localFile, remoteFile);
                validationState = FTPSClient.GetValidateConnectionState();
                lastError = FTPSClient.GetLastError();
            }
            catch (Exception e)
            {
                validationState = FTPSClient.GetValidateConnectionState();
                lastError = e.Message;
                progressViewModel.ShowErrorMessage(e);
            }
        }
        /// <summary>
        /// Expects a name that passed the sync filter, so it is .zip, .jpg or .jpeg. A zip present
        /// locally is downloaded only when the local copy is not newest; any other zip returns true
        /// because its extension is not an image one. An image is downloaded when missing locally
        /// or when the local copy is not newest.
        /// </summary>
        private bool ShouldDownloadFile(string file, string remoteDir, string localDirZip, string localDirImg,
            List<string> imgExtensions, IEnumerable<string> localFilesZip, IEnumerable<string> localFilesImg)
        {

            if (Path.GetExtension(file) == ".zip" && localFilesZip.Contains(file))
            {
                return !IsLocalFileNewest(remoteDir, localDirZip, file);
            }

            return !imgExtensions.Contains(Path.GetExtension(file)) ||
                   !localFilesImg.Contains(file) ||
                   !IsLocalFileNewest(remoteDir, localDirImg, file);
        }

        /// <summary>
        /// Rejects names with a directory part: "a/b.zip" fails because Path.GetFileName returns
        /// "b.zip".
        /// </summary>
        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                   && name == Path.GetFileName(name)
                   && name != "."
                   && name != "..";
        }

        /// <summary>
        /// The local copy counts as newest only if the remote timestamp is strictly earlier than
        /// the local write time and both sizes match; remote 10:00 and local 10:05 with 2048 bytes
        /// each gives true, while any size difference gives false and forces a download.
        /// </summary>
        private bool IsLocalFileNewest(string remoteDir, string localDir, string file)
        {
            var remoteFileDir = Path.Combine(remoteDir, file);
            var localFileDir = Path.Combine(localDir, file);

            var remoteFileLastUpdate = FTPSClient.GetFileLastModifiedDate(remoteFileDir);
            var localFileLastUpdate = File.GetLastWriteTime(localFileDir);

            var remoteFileSize = FTPSClient.GetFileSize(remoteFileDir);
            var localFileSize = new FileInfo(localFileDir).Length;

            return remoteFileLastUpdate.CompareTo(localFileLastUpdate) < 0 && remoteFileSize == localFileSize;
        }

        /// <summary>
        /// Shows the error, waits until the view model is no longer busy, then reads the client's
        /// state into the out parameters.
        /// </summary>
        private void HandleError(Exception e, out int validationState, out string lastError)
        {
            UiThread.Run(() => 
            {
                progressViewModel.ShowErrorMessage(e);
            }, true);

            while(progressViewModel.IsBusy)
            {

            };


            validationState = FTPSClient.GetValidateConnectionState();
            lastError = FTPSClient.GetLastError();
        }

    }

}
