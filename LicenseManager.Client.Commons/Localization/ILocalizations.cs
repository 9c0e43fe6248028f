/*
 * Contract for looking up a display text by its key.
 */
namespace LicenseManager.Client.Commons.Localization
{
    public interface ILocalizations
    {
        string GetLocalization(string key);
    }
}
