/*
 * Abstract base for modules that appear in the module selector. Initialize first runs the
 * subclass's RegisterViewsAndServices. Then, if RegisterInModuleSelector is true, it publishes
 * RegisterModuleEvent with the module name, its activation and deactivation callbacks, and its
 * startup and panel flags. Views and services are registered before the event goes out, so a
 * listener that reacts at once can already resolve them from the container.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Microsoft.Practices.Unity.Utility;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Entities;


namespace Priredor.TORBEVIK.Modules.Common.Base
{
    public abstract class TORBEVIKNavigationModule : IModule
    {        
        protected abstract bool RegisterInModuleSelector { get; }
        protected abstract void ModuleActivatedCallback();
        protected abstract void ModuleDeactivatedCallback();
        protected abstract bool ShowOnStartup { get; }
        protected abstract string ModuleName { get; }        
        protected abstract void RegisterViewsAndServices();

        private readonly Microsoft.Practices.Unity.IUnityContainer container;
        private readonly IRegionManager regionManager;

        public TORBEVIKNavigationModule(Microsoft.Practices.Unity.IUnityContainer container, IRegionManager regionManager)
        {
            Guard.ArgumentNotNull(container, "container");
            Guard.ArgumentNotNull(regionManager, "regionManager");

            this.container = container;
            this.regionManager = regionManager;
        }

        /// <summary>
        /// Virtual with a default of true; a subclass overrides it to change the
        /// ShowNavigationPanel value it publishes.
        /// </summary>
        protected virtual bool ShowNavigationModule { get { return true; } }

        protected Microsoft.Practices.Unity.IUnityContainer Container
        {
            get { return container; }
        }

        protected IRegionManager RegionManager
        {
            get { return regionManager; }
        }

        public void Initialize()
        {
            RegisterViewsAndServices();

            // When false, the module is still initialized but never announced, so its callbacks
            // are never handed out.
            if (this.RegisterInModuleSelector)
            {
                // The callbacks are delegates bound to this instance, so whoever keeps the
                // registration info also keeps the module referenced.
                Container
                    .Resolve<Microsoft.Practices.Composite.Events.IEventAggregator>()
                    .GetEvent<RegisterModuleEvent>()
                    .Publish(new ModuleRegistrationInfo
                    {
                        Name = ModuleName,             
                        OnActivatedCallback = ModuleActivatedCallback,
                        OnDeactivatedCallback = ModuleDeactivatedCallback,
                        ShowOnStartup = ShowOnStartup,
                        ShowNavigationPanel =  ShowNavigationModule                        
                    });
            }
        }
    }    
}
