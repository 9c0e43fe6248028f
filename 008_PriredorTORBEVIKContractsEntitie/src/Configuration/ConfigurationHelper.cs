/*
 * Holds client-side settings read by ConfigurationFactory and sets up file logging through NLog.
 */
using NLog;

namespace Priredor.TORBEVIK.Contracts.Configuration
{
    public static class ConfigurationHelper
    {
        public static readonly string MinSecureVersion = "3.30.0";

        public static readonly int SecureConnectionTimeout = 3000;

        /// <summary>
        /// Replaces the whole NLog configuration with a single file target in a Logs folder under
        /// the user's local application data, creating the folder if absent. It logs levels Debug
        /// through Fatal. A later call with another filename redirects all loggers to that file.
        /// </summary>
        public static Logger ConfigureNLog(string filename)
        {
            var logger = LogManager.GetCurrentClassLogger();
            var config = new NLog.Config.LoggingConfiguration();

            string dir = System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData),
                    "Priredor", "NortaRex Client", "Logs");

            System.IO.Directory.CreateDirectory(dir);

            var logfile = new NLog.Targets.FileTarget("file")
            {
                FileName = System.IO.Path.Combine(dir, filename),
                Layout = @"${longdate} | ${level} | ${message}" 
            };

            config.AddTarget(logfile);
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, logfile);
            LogManager.Configuration = config;

            return logger;
        }
    }
}
