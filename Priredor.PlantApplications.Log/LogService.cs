/*
 * Configures log4net in code, without a config file, writing to one size-rolled file per given
 * name.
 */
using System;
using System.IO;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;

namespace Priredor.PlantApplications.Log
{
    public static class LogService
    {
        /// <summary>
        /// Sends log4net's root logger to the file log NAME.log in the local application data folder
        /// (Priredor\PlantApplications\Logs).
        /// </summary>
        public static void Setup(string name)
        {
            // Each line holds timestamp, thread, level padded to five characters, logger name and
            // message.
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
            layout.ActivateOptions();
            // The file rolls at 10MB and up to five old files are kept, so one name uses at most
            // about 60MB.
            var appender = new RollingFileAppender
            {
                Name = name,
                File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "Priredor", "PlantApplications", "Logs", name + ".log"),
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 5,
                MaximumFileSize = "10MB",
                Layout = layout
            };
            // log4net applies the options set above only after ActivateOptions, so this must come
            // before Configure.
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);
        }
    }
}
