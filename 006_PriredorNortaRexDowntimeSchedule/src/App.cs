/*
 * Starts the WPF client from a session file. Main creates the App and runs it, and OnStartup does
 * the rest. It sets up log4net from the config file next to the executable, reads the session
 * named by the first argument and copies its values into Globals. Then it builds the Autofac
 * container and hands control to the resolved IAppStarter.
 */
using System;
using System.IO;
using System.Windows;
using Autofac;
using log4net;
using log4net.Config;
using NortaRex.SessionReader;
using Priredor.NortaRex.DowntimeScheduler.Client.DependencyInjections;

namespace Priredor.NortaRex.DowntimeScheduler.Client
{
    /// <summary>
    /// Start of the program: the session file named on the command line gives the database,
    /// user, folders and language; the Autofac container builds the rest.
    /// </summary>
    public class App : Application
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(App));

        public static IContainer IoC { get; private set; }

        [STAThread]
        public static void Main(string[] args)
        {
            new App().Run();
        }

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            XmlConfigurator.ConfigureAndWatch(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));

            // A missing argument, a file that does not exist and a session that ReadSession
            // returns as null all lead to the same usage error.
            var session = e.Args.Length > 0 && File.Exists(e.Args[0]) ? new SessionReader(e.Args[0]).ReadSession() : null;
            if (session == null)
            {
                log.Error("No readable session file was given on the command line");
                MessageBox.Show("Usage: Priredor.NortaRex.DowntimeScheduler.Client.exe <session file>", "Downtime Scheduler", MessageBoxButton.OK, MessageBoxImage.Error);
                // Shutdown(1) does not stop this method, so the return is needed to keep the null
                // session from being read below.
                Shutdown(1);
                return;
            }

            // Globals is filled before the container is built, so anything resolved from it can
            // read the session values.
            Globals.ConnectionString = session.OnlineConnection.ConnectionString;
            Globals.TORBEVIKUserId = session.UserId;
            Globals.ProjectDir = session.SessionDir.ProjectDir;
            Globals.SysDir = session.SessionDir.SysDir;
            Globals.Language = session.Language;

            new DependencyInjection().Configure();

            IoC = AppStarter.BuildContainer();

            await IoC.Resolve<IAppStarter>().Start();
        }
    }
}
