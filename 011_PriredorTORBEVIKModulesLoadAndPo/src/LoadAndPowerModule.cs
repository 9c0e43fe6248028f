using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Base;
using System.Windows;
using System.Windows.Controls;
using Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views;
using Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views.LoadAndPowerOverview;

namespace Priredor.TORBEVIK.Modules.LoadAndPower
{
    /// <summary>
    /// Module  class for the Load and Power Module
    /// </summary>
    public class LoadAndPowerModule : TORBEVIKNavigationModule
    {
        IRegionManager localRegionManager;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="container"></param>
        /// <param name="regionManager"></param>
        public LoadAndPowerModule(IUnityContainer container, IRegionManager regionManager)
            : base(container, regionManager)
        {
        }

        /// <summary>
        /// Registers all the needed services and views
        /// </summary>
        protected override void RegisterViewsAndServices()
        {
            // Register services
            Container.RegisterType<Business.Interfaces.ILoadAndPowerService, Business.Services.LoadAndPowerService>();

            // Register the module's general views
            RegisterContentView();
            // Status is added to LAPTabRegionMain before configuration, which sets the order of
            // the two views in that region.
            RegisterStatusView();
            RegisterConfigurationView();
        }

        /// <summary>
        /// Registers the configuration view
        /// </summary>
        private void RegisterConfigurationView()
        {
            //Register Configuration view
            Container.RegisterType<ILoadAndPowerConfigurationPresentationModel, LoadAndPowerConfigurationPresentationModel>();
            Container.RegisterType<ILoadAndPowerConfigurationView, LoadAndPowerConfigurationView>();

            // Resolving builds the presentation model, whose constructor wires it to a fresh view.
            // That view is then added under its ViewName, which ModuleActivatedCallback looks up
            // again.
            ILoadAndPowerConfigurationPresentationModel configurationPresenter = Container.Resolve<ILoadAndPowerConfigurationPresentationModel>();
            RegionManager.Regions["LAPTabRegionMain"].Add(configurationPresenter.View, configurationPresenter.View.ViewName);
        }

        /// <summary>
        /// Registers the overview view
        /// </summary>
        private void RegisterContentView()
        {
            // Register the content view
            Container.RegisterType<ILoadAndPowerContentView, LoadAndPowerContentView>();
            Container.RegisterType<ILoadAndPowerContentPresentationModel, LoadAndPowerContentPresentationModel>();

            ILoadAndPowerContentPresentationModel contentPresenter = Container.Resolve<ILoadAndPowerContentPresentationModel>();
            RegionManager.Regions["ContentRegion"].Add(contentPresenter.View, contentPresenter.View.ViewName);
            // The overview's tab control is the region that the status and configuration views
            // are added to.
            RegionManager.AttachNewRegion(((UserControl)contentPresenter.View).Content, "LAPTabRegionMain");
        }

        /// <summary>
        /// Registers the status view
        /// </summary>
        private void RegisterStatusView()
        {
            // Register the status view
            Container.RegisterType<ILoadAndPowerStatusView, LoadAndPowerStatusView>();
            Container.RegisterType<ILoadAndPowerStatusPresentationModel, LoadAndPowerStatusPresentationModel>();

            ILoadAndPowerStatusPresentationModel statusPresentation = Container.Resolve<ILoadAndPowerStatusPresentationModel>();
            // This literal must match the name passed to GetView in ModuleActivatedCallback, or
            // activation gets no view for it.
            RegionManager.Regions["LAPTabRegionMain"].Add(statusPresentation.View, "LoadAndPowerStatusView");
        }

        /// <summary>
        /// Displays if registered in module selector
        /// </summary>
        protected override bool RegisterInModuleSelector
        {
            // The module is listed in the module selector.
            get { return true; }
        }

        /// <summary>
        /// Executes when module is activated
        /// </summary>
        protected override void ModuleActivatedCallback()
        {
            ILoadAndPowerContentPresentationModel contentPm = Container.Resolve<ILoadAndPowerContentPresentationModel>();
            // GetView finds the view by the name it was added under in RegisterContentView, so the
            // two names must stay identical.
            object contentView = RegionManager.Regions["ContentRegion"].GetView("LoadAndPowerContentView");

            // If this region keeps only one view active, activating it makes the overview the
            // visible content each time the module is activated.
            RegionManager.Regions["ContentRegion"].Activate(contentView);

            ILoadAndPowerConfigurationPresentationModel configPm = Container.Resolve<ILoadAndPowerConfigurationPresentationModel>();
            object configView = RegionManager.Regions["LAPTabRegionMain"].GetView("LoadAndPowerConfigurationView");

            // The configuration view is activated before the status view.
            RegionManager.Regions["LAPTabRegionMain"].Activate(configView);

            ILoadAndPowerStatusPresentationModel statusPm = Container.Resolve<ILoadAndPowerStatusPresentationModel>();
            object statusView = RegionManager.Regions["LAPTabRegionMain"].GetView("LoadAndPowerStatusView");

            // Activated last, so in a region that keeps one view active, the status tab is the one
            // shown after activation.
            RegionManager.Regions["LAPTabRegionMain"].Activate(statusView);
        }

        /// <summary>
        /// Executes when module is deactivated
        /// </summary>
        protected override void ModuleDeactivatedCallback()
        {
        }

        /// <summary>
        /// When true the view defined in RegisterStartupView is displayed automatically when the module is loaded
        /// </summary>
        protected override bool ShowOnStartup
        {
            // The startup view is shown as soon as the module loads.
            get { return true; }
        }

        /// <summary>
        /// Used to hide content in navigation module.
        /// </summary>
        protected override bool ShowNavigationModule
        {
            // The navigation module content stays hidden for this module.
            get { return false; }
        }

        /// <summary>
        /// Defines visible name
        /// </summary>
        protected override string ModuleName
        {
            // This is the name users see for the module.
            get { return "Load and Power Modes"; }
        }
    }
}
