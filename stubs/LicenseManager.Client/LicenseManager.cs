// Stand-in for LicenseManager.Client, the client of the licence server and dongle that TorraDor's
// licence domain (012, AppDomainFacade) wraps; neither can be had. It always refuses: no login, no
// product licence, nothing read from read-only memory, nothing decrypted, no files synced. Only the
// localizations it is given are kept.
using System.Collections.Generic;

namespace LicenseManager.Client
{
    public enum LoginStatus
    {
        Authenticated,
        LicenseServerUnavailable
    }

    public interface ILicenseManager
    {
        LoginStatus Login(int productId, int featureId);
        bool EnsureLicenseForProduct(int productId);
        string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size);
        IDictionary<string, string> GetLocalizations();
        void SetLocalization(string key, string value);
        string Decrypt(string encryptedText);
        bool SyncFiles(string sourcePath, string destinationPath, string filePattern);
    }

    public class LicenseManager : ILicenseManager
    {
        private static readonly object sync = new object();
        private static LicenseManager instance;
        private readonly Dictionary<string, string> localizations = new Dictionary<string, string>();

        private LicenseManager()
        {
        }

        public static LicenseManager Instance()
        {
            lock (sync)
            {
                return instance ?? (instance = new LicenseManager());
            }
        }

        public LoginStatus Login(int productId, int featureId)
        {
            return LoginStatus.LicenseServerUnavailable;
        }

        public bool EnsureLicenseForProduct(int productId)
        {
            return false;
        }

        public string ReadAsStringFromReadOnlyMemory(int productId, int featureId, int offset, int size)
        {
            return "";
        }

        public IDictionary<string, string> GetLocalizations()
        {
            lock (localizations)
            {
                return new Dictionary<string, string>(localizations);
            }
        }

        public void SetLocalization(string key, string value)
        {
            lock (localizations)
            {
                localizations[key] = value;
            }
        }

        public string Decrypt(string encryptedText)
        {
            return "";
        }

        public bool SyncFiles(string sourcePath, string destinationPath, string filePattern)
        {
            return false;
        }
    }
}
