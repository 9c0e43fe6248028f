/*
 * COM-visible license contract with a fixed GUID. Start and Stop bracket the login, license, read,
 * localization, decryption and sync calls. It matches IAppDomainFacade, except that localizations
 * come back as the COM-visible ILocalizations instead of a dictionary.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("CD5AF178-87AF-4FF8-ACD7-A5C111C57159")]
    public interface ILicenseManager
    {
        void Start();
        void Stop();

        bool Login(int productId, int featureId);
        bool EnsureLicenseForProduct(int productId);
        string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size);
        ILocalizations GetLocalizations();
        void SetLocalization(string key, string value);
        string Decrypt(string encryptedText);
        bool SyncFiles(string sourcePath, string destinationPath, string filePattern);
    }
}
