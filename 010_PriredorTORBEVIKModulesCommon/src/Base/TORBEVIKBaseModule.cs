/*
 * Abstract base for modules that need the container and region manager but no navigation entry.
 * The constructor rejects null dependencies and stores them, and Initialize only calls the
 * subclass's RegisterViewsAndServices. Subclasses reach the dependencies through the protected
 * properties.
 */
using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity.Utility;

namespace Priredor.TORBEVIK.Modules.Common.Base
{
    public abstract class TORBEVIKBaseModule : IModule
    {
        private readonly Microsoft.Practices.Unity.IUnityContainer container;
        private readonly IRegionManager regionManager;

        public TORBEVIKBaseModule(Microsoft.Practices.Unity.IUnityContainer container, IRegionManager regionManager)
        {
            // Guard throws on null, so the fields can be used later without checks.
            Guard.ArgumentNotNull(container, "container");
            Guard.ArgumentNotNull(regionManager, "regionManager");

            this.container = container;
            this.regionManager = regionManager;
        }

        public void Initialize()
        {
            RegisterViewsAndServices();
        }

        protected Microsoft.Practices.Unity.IUnityContainer Container
        {
            get { return container; }
        }

        protected IRegionManager RegionManager
        {
            get { return regionManager; }
        }

        protected abstract void RegisterViewsAndServices();
        protected abstract string ModuleName { get; }

    }
}
