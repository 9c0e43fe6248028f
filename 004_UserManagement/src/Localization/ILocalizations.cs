/*
 * Contract for a table of localized texts keyed by name, filled from directories, language and
 * file name, then read or set per key.
 */
using System;
using System.Collections.Generic;

namespace UserManagement.Localization
{
    public interface ILocalizations
    {
        IDictionary<string, string> GetLocalizations();
        void SetLocalizations(string projectDir, string sysDir, string language, string fileName);
        void SetLocalization(String key, String value);
        String GetLocalization(String key);
    }
}
