/*
 * COM-visible FTPS client contract with a fixed interface GUID.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("C781ABD5-9DA5-4954-B759-FBB18A2D26BC")]
    public interface IFTPSClient
    {
        void Start();
        void Stop();
        void DownloadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        void UploadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        void UploadFileWithProgress(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        string SyncDirectories(string host, string localDir, string remoteRemote, string username, string password, bool usePassive, bool useSSL);
        bool HasFileChanged(string host, string localFilePath, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        System.DateTime GetLastModifiedDate(string host, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        /// <summary>
        /// This pairs with GetValidateConnectionState on the facade interface under a different
        /// name; GetLastError returns a text message.
        /// </summary>
        int GetValidationState();
        string GetLastError();
    }
}
