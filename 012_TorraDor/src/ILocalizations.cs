/*
 * COM-visible localization lookup that returns a value for a key and lists every key as a string
 * array.
 */
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(true), Guid("FE827C70-594D-41E0-8351-7BD13BE1FA76")]
    public interface ILocalizations
    {
        string GetLocalization(string key);
        string[] GetLocalizationKeys();
    }
}
