using System;
using System.Runtime.InteropServices;
using System.Security.Policy;
using LicenseManager.WebViewClient;

namespace TorraDor
{
    /// <summary>
    /// Creates a separate application domain per Start and tears it down in Stop; the manager
    /// itself stays in the calling domain.
    /// </summary>
    [ComVisible(false)]
    public class AppDomainManagerWebView : IAppDomainManagerWebView
    {
        /// <summary>
        /// Depth counter for the resolve handler. Load calls made inside the handler can raise
        /// AssemblyResolve again.
        /// </summary>
        private uint recursiveCount_AssemblyResolve;

        public IAppDomainFacadeWebView Start()
        {
            // Registered before the domain is created so the proxy type can be resolved back in
            // this domain when unwrapped; Stop removes it again.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            // MultiDomain lets the new domain share loaded framework code with this one.
            var assemblyPath = typeof(AppDomainFacadeWebView).Assembly.Location;
            var appDomainName = "Web View Client";
            var appDomain = AppDomain.CreateDomain(appDomainName, null, new AppDomainSetup { LoaderOptimization = LoaderOptimization.MultiDomain });
            // The cast works because the facade is returned as a remoting proxy of its own type.
            var appDomainFacade = (AppDomainFacadeWebView)appDomain.CreateInstanceFromAndUnwrap(assemblyPath, typeof(AppDomainFacadeWebView).FullName);
            // The facade keeps its domain so Stop can find it without any other bookkeeping.
            appDomainFacade.AppDomain = appDomain;
            appDomainFacade.Start();

            return appDomainFacade;
        }

        public void Stop(IAppDomainFacadeWebView appDomainFacade)
        {
            appDomainFacade.Stop();

            // Stop is called on the facade first, while its domain is still loaded; after Unload
            // any call on it fails.
            var appDomain = ((AppDomainFacadeWebView)appDomainFacade).AppDomain;
            AppDomain.Unload(appDomain);
            AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        //
        // HACK: AssemblyResolve isn't triggered on the IAppDomainManager since it's outside the app-domain itself, therefore I'm handling this explicitly
        // more info regarding this hack: http://stackoverflow.com/questions/4368201/appdomain-createinstanceandunwrap-with-custom-appdomainmanager/4404372#4404372
        //
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // A nested resolve returns null so that loading inside the handler cannot recurse
            // without end.
            if (recursiveCount_AssemblyResolve > 0)
                return null;

            recursiveCount_AssemblyResolve++;
            try
            {
                // check the GAC first
                try
                {
                    // Load by full display name finds assemblies already resolvable through the
                    // normal probe or the GAC.
                    var assembly = System.Reflection.Assembly.Load(args.Name);
                    if (assembly != null)
                    {
                        return assembly;
                    }
                }
                catch { } // avoid crashing the app-domain manager if assembly is not in GAC

                // default to same folder as the executing assembly
                var assemblyName = args.Name.Split(',')[0].Trim();
                var assemblyDir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                var pathToAssembly = $@"{assemblyDir}\{assemblyName}.dll";

                // LoadFrom throws if the file is missing, so a failed lookup surfaces as an exception.
                return System.Reflection.Assembly.LoadFrom(pathToAssembly);
            }
            finally
            {
                recursiveCount_AssemblyResolve--;
            }
        }
    }
}
