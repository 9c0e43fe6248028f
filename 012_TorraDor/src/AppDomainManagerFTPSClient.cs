/*
 * Creates an application domain named TorraDor, builds an AppDomainFacadeFTPSClient in it and
 * starts it, which brings up logging and a WPF thread there, and returns the proxy. Stop reverses
 * this: the facade stops first, then the domain is unloaded and the resolve handler removed. A
 * resolve handler on the calling domain serves assembly loads while a domain is live, first by
 * full name and then from a DLL next to this assembly. Stop needs the exact object Start returned,
 * because it casts it back to the concrete type to read AppDomain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{

    [ComVisible(false)]

    public class AppDomainManagerFTPSClient : IAppDomainManagerFTPSClient
    {
        private uint recursiveCount_AssemblyResolve;
        public IAppDomainFacadeFTPSClient Start()
        {
            // Stop removes the handler again, so repeated starts do not stack up handlers in the
            // default domain.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "TorraDor";
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            // Returns a remoting proxy; the AppDomain assignment and the Start call run inside the
            // new domain.
            var appDomainFacade = (AppDomainFacadeFTPSClient)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacadeFTPSClient).Assembly.Location, typeof(AppDomainFacadeFTPSClient).FullName);
            appDomainFacade.AppDomain = newDomain;
            appDomainFacade.Start();

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeFTPSClient appDomainFacade)
        {
            // Stopping the facade joins its UI thread before Unload is attempted.
            appDomainFacade.Stop();
            var domain = ((AppDomainFacadeFTPSClient)appDomainFacade).AppDomain;
            AppDomain.Unload(domain);
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // A nested resolve request raised by the Assembly.Load call below returns null at once
            // instead of re-entering this handler.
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
                // Keeps only the text before the first comma. For example, "A.B, Culture=neutral"
                // resolves to A.B.dll in the executing assembly's folder.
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
