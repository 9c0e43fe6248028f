using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{
    /// <summary>
    /// Creates the domain for SQL validation. Unlike the FTPS and licence managers, no UI thread is
    /// started.
    /// </summary>
    [ComVisible(false)]
    public class AppDomainManagerSQLClient : IAppDomainManagerSQLClient
    {
        public IAppDomainFacadeSQLClient Start()
        {
            // The handler is added again on each Start and is never removed.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "SQL Client";
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            var appDomainFacade = (AppDomainFacadeSQLClient)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacadeSQLClient).Assembly.Location, typeof(AppDomainFacadeSQLClient).FullName);
            // The domain is kept on the facade so Stop can find it from the proxy alone.
            appDomainFacade.AppDomain = newDomain;

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeSQLClient appDomainFacade)
        {
            var domain = ((AppDomainFacadeSQLClient)appDomainFacade).AppDomain;
            // Unload only; this facade has no thread that needs stopping first.
            AppDomain.Unload(domain);
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly loadAssembly;
            try
            {
                loadAssembly = Assembly.Load(args.Name);
                if (loadAssembly != null)
                    return loadAssembly;
            }
            catch { }
            // Fallback probes for the simple name plus .dll next to this assembly, ignoring the
            // version.
            var assemblyParts = args.Name.Split(',');
            var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + assemblyParts[0].Trim() + ".dll";
            return Assembly.LoadFrom(assemblyPath);
        }
    }
}
