/*
 * Starts a WPF shell from a session file: the session is read first and its values fed to
 * StartupArgs and to a SessionService, then a Unity container receives the shared services, the
 * shell's content region is attached, and the module registration events are wired before the Load
 * and Power module is initialised. Control stays in Application.Run until the shell closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using NortaRex.SessionReader;
using NortaRex.SessionReader.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Business.Services;
using Priredor.TORBEVIK.Modules.Common.DependencyInjections;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModuleSelectorView;
using Priredor.TORBEVIK.Modules.LoadAndPower;

namespace ModuleShell
{
    /// <summary>
    /// Does the part of the shell that hosts the plug-in modules: reads the session file, registers
    /// the services the modules resolve, shows one selector per registered module and the content
    /// region, and initialises the Load and Power module.
    ///   ModuleShell SESSIONFILE
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ModuleShell SESSIONFILE");
                // Exit code 2 marks a missing argument; no window is created.
                return 2;
            }

            // Read once; the same session object supplies StartupArgs here and the SessionService
            // below.
            ISession session = new SessionReader(args[0]).ReadSession();
            StartupArgs.DbVersion = session.DBVersion;
            StartupArgs.ParkName = session.Park.ParkName;
            StartupArgs.UserInit = session.UserInit;
            new DependencyInjection().Configure();

            var application = new Application();
            var shell = new ShellWindow();
            var container = new UnityContainer();
            var regionManager = new RegionManager();
            var eventAggregator = new EventAggregator();
            // Instances are registered, so every resolve returns these same objects;
            // ICommonService and IModuleSelectorView are registered as types and created anew on
            // each resolve.
            container.RegisterInstance<ISessionService>(new SessionService(session));
            container.RegisterInstance<IShellView>(shell);
            container.RegisterInstance<IEventAggregator>(eventAggregator);
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterType<ICommonService, CommonService>();
            container.RegisterInstance<IBackgroundTaskService>(new BackgroundTaskService(container));
            container.RegisterType<IModuleSelectorView, ModuleSelectorView>();
            regionManager.AttachNewRegion(shell.ContentRegion, "ContentRegion");

            var modules = new Dictionary<string, IModuleRegistrationInfo>();
            // Activation looks the name up in the dictionary filled below, so an activation for a
            // name never registered throws KeyNotFoundException.
            eventAggregator.GetEvent<ModuleActivatedEvent>().Subscribe(name => modules[name].OnActivatedCallback());
            eventAggregator.GetEvent<RegisterModuleEvent>().Subscribe(info =>
            {
                // Assigning by index lets a repeated name replace the earlier entry, though
                // another selector is still added.
                modules[info.Name] = info;
                var selector = container.Resolve<ModuleSelectorPresentationModel>();
                selector.SetName(info.Name);
                shell.ModuleRegion.Items.Add(selector.View);
                if (info.ShowOnStartup)
                {
                    selector.FireEvent();
                }
            });
            // Both subscriptions exist before this call, so a registration published while the
            // module initialises is already handled.
            container.Resolve<LoadAndPowerModule>().Initialize();
            shell.ModulesReady();

            return application.Run(shell);
        }
    }
}
