/*
 * Key-to-text table: read one entry or the whole dictionary, set entries one at a time, or load
 * them via SetLocalizations from directory, language and file name arguments.
 */
using System.Collections.Generic;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Localization
{
    public interface ILocalizations
    {
        IDictionary<string, string> GetLocalizations();
        void SetLocalizations(string projectDir, string sysDir, string language, string fileName);
        void SetLocalization(string key, string value);
        string GetLocalization(string key);
    }
}
