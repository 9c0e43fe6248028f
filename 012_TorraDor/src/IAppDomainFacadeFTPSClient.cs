using System.Runtime.InteropServices;

namespace TorraDor
{
    /// <summary>
    /// Facade contract for FTPS work.
    /// </summary>
    [ComVisible(false)]
    public interface IAppDomainFacadeFTPSClient
    {
        void Start();
        void Stop();
        void DownloadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        void UploadFile(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        string SyncDirectories(string host, string localDir, string remoteDir, string username, string password, bool usePassive, bool useSSL);
        void UploadFileWithProgress(string host, string localFile, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        bool HasFileChanged(string host, string localFilePath, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        System.DateTime GetLastModifiedDate(string host, string remoteFile, string username, string password, bool usePassive, bool useSSL);
        int GetValidateConnectionState();
        string GetLastError();
    }
}
