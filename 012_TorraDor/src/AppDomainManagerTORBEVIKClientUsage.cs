/*
 * Creates an application domain for the usage collector, builds an
 * AppDomainFacadeTORBEVIKClientUsage there and returns the proxy without starting anything in it.
 * The caller then has to call Init on the facade. Stop unloads the domain and removes the resolve
 * handler that Start added to the calling domain. That handler first tries the requested full name
 * and otherwise loads a DLL of the same simple name from this assembly's folder. Stop must receive
 * the object Start returned, because it casts it back to read AppDomain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainManagerTORBEVIKClientUsage : IAppDomainManagerTORBEVIKClientUsage
    {
        private uint recursiveCount_AssemblyResolve;
        public IAppDomainFacadeTORBEVIKClientUsage Start()
        {
            // Adds the resolve handler on every Start; Stop removes it again.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "Priredor Usage collector";
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            // The returned object is a remoting proxy, so the AppDomain assignment on the next
            // line crosses into the new domain.
            var appDomainFacade = (AppDomainFacadeTORBEVIKClientUsage)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacadeTORBEVIKClientUsage).Assembly.Location, typeof(AppDomainFacadeTORBEVIKClientUsage).FullName);
            appDomainFacade.AppDomain = newDomain;

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeTORBEVIKClientUsage appDomainFacade)
        {
            var domain = ((AppDomainFacadeTORBEVIKClientUsage)appDomainFacade).AppDomain;
            // Unloading ends everything the usage manager created inside the domain; the facade is
            // given no separate shutdown call.
            AppDomain.Unload(domain);
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // A resolve request nested inside the Assembly.Load call below returns null, which
            // stops the handler from recursing.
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
                // The text before the first comma becomes the file name. For example, "A.B,
                // Culture=neutral" loads A.B.dll next to the executing assembly.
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
