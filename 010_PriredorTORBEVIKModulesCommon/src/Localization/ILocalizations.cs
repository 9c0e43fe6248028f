/*
 * A key-to-text localization store. A set is loaded by project directory, system directory,
 * language and file name; callers can then read or set single entries or take the whole
 * dictionary.
 */
using System;
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Localization
{
    public interface ILocalizations
    {
        IDictionary<string, string> GetLocalizations();
        void SetLocalizations(string projectDir, string sysDir, string language, string fileName);
        void SetLocalization(String key, String value);
        String GetLocalization(String key);
    }
}
