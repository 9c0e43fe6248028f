using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{
    /// <summary>
    /// Creates the domain for usage collection. It has no UI thread, so Stop only unloads it.
    /// </summary>
    [ComVisible(false)]
    public class AppDomainManagerTORBEVIKClientUsage : IAppDomainManagerTORBEVIKClientUsage
    {
        public IAppDomainFacadeTORBEVIKClientUsage Start()
        {
            // Adds another resolve handler on every Start; handlers are never removed.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "Priredor Usage collector";
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            var appDomainFacade = (AppDomainFacadeTORBEVIKClientUsage)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacadeTORBEVIKClientUsage).Assembly.Location, typeof(AppDomainFacadeTORBEVIKClientUsage).FullName);
            // The domain is stored so Stop can unload it from the proxy alone.
            appDomainFacade.AppDomain = newDomain;

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeTORBEVIKClientUsage appDomainFacade)
        {
            var domain = ((AppDomainFacadeTORBEVIKClientUsage)appDomainFacade).AppDomain;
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
