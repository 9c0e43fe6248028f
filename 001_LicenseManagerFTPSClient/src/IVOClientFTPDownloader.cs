/*
 * Declares the connection validation flags and the downloader contract, whose methods each report
 * an integer validation state and the last error text through out parameters alongside their own
 * result.
 */
using System;

namespace LicenseManager.FTPSClient
{
    /// <summary>
    /// Every non-zero value is a distinct power of two, so several states can be OR-ed into one
    /// integer.
    /// </summary>
    enum ValidationStateEnum
    {
        Unknown = 0,//00
        Allowed = 1,//01
        Denied = 2,//10
        UnsecureRevoked = 4,//0100
        UnsecureExpired = 8,//1000
        UnsecureNameMismatch = 0x00000010,//10000
        UnsecureChainError = 0x00000020,//00100000
    };

    public interface IVOClientFTPDownloader
    {
        string SyncDirectories(string remoteDir, string localDir, out int validationState, out string lastError);
        void DownloadFile(string localFile, string remoteFile, out int validationState, out string lastError);
        void UploadFile(string localFile, string remoteFile, out int validationState, out string lastError);
        bool HasFileChanged(string remoteFile, string localFilePath, out int validationState, out string lastError);
        DateTime GetLastModifiedDate(string remoteFile, out int validationState, out string lastError);
    }
}
