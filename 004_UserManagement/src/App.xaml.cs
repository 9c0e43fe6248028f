using System;
using System.Linq;
using System.Windows;
using UserManagement.Classes;
using UserManagement.DependencyInjections;

namespace UserManagement
{
    /// <summary>
    /// Command line: the session file, then the session guid and process id of the session lock;
    /// /self opens the self-management window after login instead of the main window.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var args = e.Args.Where(arg => !arg.Equals("/self", StringComparison.OrdinalIgnoreCase)).ToArray();
            WebServiceSettings.ManagingSelf = args.Length != e.Args.Length;
            if (args.Length > 2)
            {
                WebServiceSettings.SessionGuid = args[1];
                WebServiceSettings.ProcessId = args[2];
            }
            WebServiceSettings.ReadSession(args.FirstOrDefault());

            new DependencyInjection().Configure();
            new Login().Show();
        }
    }
}
