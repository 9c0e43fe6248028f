/*
 * Checks that a TORBEVIKNavigationModule subclass announces itself on Initialize through the
 * RegisterModuleEvent of the event aggregator held in the Unity container. It also checks that the
 * announced activation callback runs the module's own activation code. The nested module adds a
 * view to ContentRegion when its views are registered, and it activates that view when the module
 * is activated.
 */
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Wpf.Regions;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Base;
using Priredor.TORBEVIK.Modules.Common.Events;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Xunit;

namespace Suite.Tests.Part010
{
    public class NavigationModuleTests
    {
        /// <summary>
        /// A module as 011's LoadAndPowerModule is built: a view added to ContentRegion, activated by name.
        /// </summary>
        private class OverviewModule : TORBEVIKNavigationModule
        {
            /// <summary>
            /// Kept so the test can check by reference that the active view is this very object.
            /// </summary>
            public readonly object View = new object();

            public OverviewModule(IUnityContainer container, IRegionManager regionManager)
                : base(container, regionManager)
            {
            }

            protected override bool RegisterInModuleSelector { get { return true; } }
            protected override bool ShowOnStartup { get { return true; } }
            protected override string ModuleName { get { return "Overview"; } }

            protected override void RegisterViewsAndServices()
            {
                // Adding alone leaves the view inactive in a single-active region, so the
                // activation callback is what makes the difference.
                RegionManager.Regions["ContentRegion"].Add(View, "OverviewView");
            }

            protected override void ModuleActivatedCallback()
            {
                RegionManager.Regions["ContentRegion"].Activate(RegionManager.Regions["ContentRegion"].GetView("OverviewView"));
            }

            protected override void ModuleDeactivatedCallback()
            {
            }
        }

        [Fact]
        public void Initialize_PublishesTheRegistration_WhoseActivationShowsTheView()
        {
            var container = new UnityContainer();
            var eventAggregator = new EventAggregator();
            // The module gets its aggregator from this container, so the event must be subscribed
            // on this same instance to be seen.
            container.RegisterInstance<IEventAggregator>(eventAggregator);
            var regionManager = new RegionManager();
            var region = new SingleActiveRegion();
            regionManager.Regions.Add("ContentRegion", region);
            IModuleRegistrationInfo registration = null;
            // The handler runs on the publishing thread, so registration is set by the time
            // Initialize returns.
            eventAggregator.GetEvent<RegisterModuleEvent>().Subscribe(info => registration = info);
            var module = new OverviewModule(container, regionManager);

            module.Initialize();

            Assert.Equal(new object[] { "Overview", true, true }, new object[] { registration.Name, registration.ShowOnStartup, registration.ShowNavigationPanel });
            Assert.Empty(region.ActiveViews);
            // Calling the published callback stands for the shell activating the module; the
            // assertion below shows it reaches ModuleActivatedCallback.
            registration.OnActivatedCallback();
            Assert.Same(module.View, Assert.Single(region.ActiveViews));
        }
    }
}
