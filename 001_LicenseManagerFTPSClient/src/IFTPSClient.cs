/*
 * Defines what a secure FTP client offers callers: transfers, delete, rename, listings, file dates
 * and sizes, plus queries for connection validation state and last error, and an integer progress
 * event.
 */
using System;
using System.Threading.Tasks;
namespace LicenseManager.FTPSClient
{
    public interface IFTPSClient
    {
        Task DownloadFile(string localFile, string remoteFile);
        void DownloadFileAsync(string localFile, string remoteFile);
        void UploadFile(string localFile, string remoteFile);
        void DeleteFile(string deleteFile);
        string[] GetDirectoryNames(string directory);
        DateTime GetFileLastModifiedDate(string fileName);

        void RenameFile(string remoteFile, string newFileName);

        int GetValidateConnectionState();
        string GetLastError();
        long GetFileSize(string remoteFile);
        event EventHandler<int> ProgressChanged;
    }
}
