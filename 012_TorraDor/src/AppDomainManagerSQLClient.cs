/*
 * Creates an application domain named "SQL Client" and builds an AppDomainFacadeSQLClient there.
 * No Start call is needed on the facade, because it has no UI thread. Stop unloads the domain
 * directly and then removes the resolve handler. While the domain exists, the handler on the
 * calling domain tries to load a missing assembly by its full name, then by path from a DLL beside
 * this assembly. Stop must receive the proxy that Start returned, because it casts it to the
 * concrete type to read AppDomain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainManagerSQLClient : IAppDomainManagerSQLClient
    {
        private uint recursiveCount_AssemblyResolve;
        public IAppDomainFacadeSQLClient Start()
        {
            // The handler is added on each Start and removed again in Stop.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "SQL Client";
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            // The facade is a MarshalByRefObject, so this returns a proxy, and setting AppDomain
            // runs in the new domain.
            var appDomainFacade = (AppDomainFacadeSQLClient)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacadeSQLClient).Assembly.Location, typeof(AppDomainFacadeSQLClient).FullName);
            appDomainFacade.AppDomain = newDomain;

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeSQLClient appDomainFacade)
        {
            var domain = ((AppDomainFacadeSQLClient)appDomainFacade).AppDomain;
            // Nothing in the facade is shut down first; the whole domain is unloaded at once.
            AppDomain.Unload(domain);
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // A guard against re-entry: a resolve request raised while Assembly.Load runs below
            // returns null.
            if (recursiveCount_AssemblyResolve > 0)
                return null;

            recursiveCount_AssemblyResolve++;
            try
            {
                Assembly loadAssembly;
                try
                {
                    loadAssembly = Assembly.Load(args.Name);
                    if (loadAssembly != null)
                        return loadAssembly;
                }
                catch { }
                // The first comma-separated part is the simple name. For example, "A.B,
                // Culture=neutral" leads to loading A.B.dll from the executing assembly's folder.
                var assemblyParts = args.Name.Split(',');
                var assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + assemblyParts[0].Trim() + ".dll";
                return Assembly.LoadFrom(assemblyPath);
            }
            finally
            {
                recursiveCount_AssemblyResolve--;
            }
        }
    }
}
