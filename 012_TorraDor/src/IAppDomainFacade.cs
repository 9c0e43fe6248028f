/*
 * Contract for the license-side facade: Start and Stop bracket its use, and the calls between
 * cover login, license checks, reads, localizations, decryption and file sync. Mirrors
 * ILicenseManager, except GetLocalizations returns a plain dictionary.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public interface IAppDomainFacade
    {
        void Start();
        void Stop();

        bool Login(int productId, int featureId);
        bool EnsureLicenseForProduct(int productId);
        string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size);
        IDictionary<string, string> GetLocalizations();
        void SetLocalization(string key, string value);
        string Decrypt(string encryptedText);
        bool SyncFiles(string sourcePath, string destinationPath, string filePattern);
    }
}
