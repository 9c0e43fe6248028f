/*
 * Checks how Localizations builds its key-to-text table from lines of the form key;comment=text.
 * The UK file under the project folder is read first, then the file for the chosen language under
 * the system folder overrides matching keys. A lookup of an unknown key gives the key back. Each
 * test writes its files into a fresh temporary folder and deletes that folder afterwards.
 */
using System.IO;
using Priredor.TORBEVIK.Modules.Common.Localization;
using Xunit;

namespace Suite.Tests.Part010
{
    public class LocalizationsTests
    {
        [Fact]
        public void SetLocalizations_ReadsUkFromTheProjectFolder_ThenTheLanguageFromTheSystemFolder()
        {
            // The random name under the temp folder keeps runs apart, and the finally block
            // removes the whole tree.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string projectDir = Path.Combine(root, "project") + Path.DirectorySeparatorChar;
            string sysDir = Path.Combine(root, "sys") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(projectDir);
            Directory.CreateDirectory(sysDir);
            try
            {
                // The code joins the folders with backslashes, which are plain name characters here.
                File.WriteAllLines(projectDir + @"Files\SYS\UK\texts.txt", new[]
                {
                    "TITLE;window title= Main = window ",
                    "OK;button=OK",
                    "no separators here",
                    "BAD=text;comment"
                });
                // The system folder also has a UK file, but TITLE keeps the project folder's text,
                // so with DE chosen only the DE file is read from here.
                File.WriteAllLines(sysDir + @"UK\texts.txt", new[] { "TITLE;x=from the system folder" });
                File.WriteAllLines(sysDir + @"DE\texts.txt", new[] { "OK;button=Gut" });

                var localizations = new Localizations();
                localizations.SetLocalizations(projectDir, sysDir, "DE", "texts.txt");

                // The value is everything after the first equals sign, trimmed, so a later equals
                // sign stays in the text; the two malformed lines add no keys, which is why the
                // count below is two.
                Assert.Equal("Main = window", localizations.GetLocalization("TITLE"));
                Assert.Equal("Gut", localizations.GetLocalization("OK"));
                // An unknown key comes back unchanged, not as null or an error.
                Assert.Equal("MISSING", localizations.GetLocalization("MISSING"));
                Assert.Equal(2, localizations.GetLocalizations().Count);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void SetLocalizations_CalledAgainForAnotherLanguage_TakesItsTexts()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root);
            try
            {
                File.WriteAllLines(root + @"UK\texts.txt", new[] { "OK;button=OK", "CANCEL;button=Cancel" });
                File.WriteAllLines(root + @"DE\texts.txt", new[] { "OK;button=Gut" });

                var localizations = new Localizations();
                localizations.SetLocalizations(root, root, "DE", "texts.txt");
                // The second call must rebuild the table for UK rather than keep the German OK
                // from the first call.
                localizations.SetLocalizations(root, root, "UK", "texts.txt");

                Assert.Equal("OK", localizations.GetLocalization("OK"));
                Assert.Equal("Cancel", localizations.GetLocalization("CANCEL"));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
