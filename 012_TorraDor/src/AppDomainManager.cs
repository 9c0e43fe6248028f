/*
 * Creates an application domain named TorraDor, builds an AppDomainFacade inside it, starts it and
 * hands back the proxy; Stop later tears all of this down. While a domain is live, a resolve
 * handler on the calling domain helps assemblies load that the loader could not find. The handler
 * tries the full name first and otherwise loads a DLL that sits next to this assembly. Stop must
 * receive the same object that Start returned, because it casts it back to AppDomainFacade to read
 * the domain.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace TorraDor
{
    [ComVisible(false)]
    public class AppDomainManager : IAppDomainManager
    {
        private uint recursiveCount_AssemblyResolve;
        public IAppDomainFacade Start()
        {
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string domainName = "TorraDor";
            // MultiDomain asks the loader to share assemblies domain-neutrally between domains.
            var newDomainSetup = new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain };
            AppDomain newDomain = AppDomain.CreateDomain(domainName, null, newDomainSetup);
            // The facade derives from MarshalByRefObject, so this returns a proxy. Setting
            // AppDomain and calling Start both cross into the new domain.
            var appDomainFacade = (AppDomainFacade)newDomain.CreateInstanceFromAndUnwrap(typeof(AppDomainFacade).Assembly.Location, typeof(AppDomainFacade).FullName);
            appDomainFacade.AppDomain = newDomain;
            appDomainFacade.Start();

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacade appDomainFacade)
        {
            // The facade shuts its UI thread down first, then the domain is unloaded, and finally
            // the handler added in Start is removed.
            appDomainFacade.Stop();
            var domain = ((AppDomainFacade)appDomainFacade).AppDomain;
            AppDomain.Unload(domain);
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Assembly.Load inside the handler can raise AssemblyResolve again for the same name.
            // Any nested call sees a count above zero and returns null, so the lookup fails
            // instead of recursing.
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
                // Only the simple name is kept. For example, "A.B, Culture=neutral" becomes "A.B",
                // which loads A.B.dll from the folder of the executing assembly. If that file is
                // missing, LoadFrom throws to the loader.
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
