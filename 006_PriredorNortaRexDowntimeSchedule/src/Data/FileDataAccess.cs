/*
 * Stores the user's preferences as a JSON-serialized Settings object in a file under the roaming
 * application-data folder, creating that folder when the object is built. GetPreferences returns
 * only UseCelsius, which defaults to true, and writes a default file when none exists.
 * SubmitPreferences replaces the file with the whole Settings object it is given.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using log4net;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public class FileDataAccess : IFileDataAccess
    {
        private readonly ILog log;

        /// <summary>
        /// Holds the folder path while the constructor runs and the full file path afterwards.
        /// </summary>
        private readonly string path;
        private const string subFolder = @"Priredor\NortaRex Downtime Scheduler\";
        private const string fileName = "Preferences.json";

        public FileDataAccess(ILog log)
        {
            this.log = log;

            this.path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), subFolder);
            if (!Directory.Exists(this.path))
            {
                Directory.CreateDirectory(path);
            }

            this.path = System.IO.Path.Combine(path, fileName);
        }

        public bool GetPreferences()
        {
            Settings settings = null;

            try
            {
                if (!File.Exists(this.path))
                {
                    // The default file is written but settings stays null, so the method returns
                    // true through the ?? fallback.
                    this.SubmitPreferences(new Settings()
                    {
                        UseCelsius = true,
                    });
                }
                else
                {
                    using (var stream = new StreamReader(this.path))
                    {
                        settings = (Settings)new DataContractJsonSerializer(typeof(Settings)).ReadObject(stream.BaseStream);
                    }
                }
            }
            catch (Exception ex)
            {
                // A corrupt or unreadable file is logged and gives the default of Celsius.
                log.Error("GetPreferences", ex);
                return true;
            }

            return settings?.UseCelsius ?? true;
        }

        public bool SubmitPreferences(Settings settings)
        {
            try
            {
                // File.Create replaces any existing file. A write error is logged and reported as
                // false.
                using (var stream = File.Create(this.path))
                {
                    new DataContractJsonSerializer(typeof(Settings)).WriteObject(stream, settings);
                    stream.Close();
                }
            }
            catch (Exception ex)
            {
                log.Error("SubmitPreferences", ex);
                return false;
            }

            return true;
        }
    }
}
