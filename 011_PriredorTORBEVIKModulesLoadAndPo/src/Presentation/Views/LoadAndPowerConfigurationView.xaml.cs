using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Business.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using Priredor.TORBEVIK.Modules.Common.DependencyInjections;
using Priredor.TORBEVIK.Modules.Common.Localization;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    /// <summary>
    /// Interaction logic for LoadAndPowerConfigurationView.xaml
    /// </summary>
    public partial class LoadAndPowerConfigurationView : UserControl, ILoadAndPowerConfigurationView, IVOBView
    {
        /// <summary>
        /// Defines the active configuration property.
        /// </summary>
        public static readonly DependencyProperty ActiveProperty = DependencyProperty.Register(
                "ActiveConfiguration", typeof(bool?), typeof(LoadAndPowerConfigurationView));

        /// <summary>
        /// Defines the historical configuration property.
        /// </summary>
        public static readonly DependencyProperty HistoricalProperty = DependencyProperty.Register(
                "HistoricalConfiguration", typeof(bool?), typeof(LoadAndPowerConfigurationView));

        /// <summary>
        /// Gets or sets the active configuration.
        /// </summary>
        public bool? ActiveConfiguration
        {
            // The value is null until set. Callers treat only true as checked, so null and false
            // behave alike.
            get { return (bool?)GetValue(ActiveProperty); }
            set { SetValue(ActiveProperty, value); }
        }

        /// <summary>
        /// Gets or sets the historical configuration.
        /// </summary>
        public bool? HistoricalConfiguration
        {
            get { return (bool?)GetValue(HistoricalProperty); }
            set { SetValue(HistoricalProperty, value); }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public LoadAndPowerConfigurationView(IUnityContainer container)
        {
            // The name is set from ViewName, the same key the module uses to add and find this
            // view in its region.
            this.Name = ViewName;

            InitializeComponent();
            Container = container;
        }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        public ILoadAndPowerConfigurationPresentationModel Model
        {
            get
            {
                return this.DataContext as ILoadAndPowerConfigurationPresentationModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Gets or sets the container.
        /// </summary>
        private IUnityContainer Container { get; set; }

        /// <summary>
        /// Gets the view name.
        /// </summary>
        public string ViewName
        {
            get
            {
                return "LoadAndPowerConfigurationView";
            }
        }

        /// <summary>
        /// Gets the configuration async.
        /// </summary>
        /// <param name="sender">The instance of the sender.</param>
        /// <param name="e">The event.</param>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            OptionTypes option;
            // Both boxes map to All. Otherwise whichever single box is true decides the option.
            if (ActiveConfiguration == true && HistoricalConfiguration == true)
            {
                option = OptionTypes.All;
            }
            else if (ActiveConfiguration == true)
            {
                option = OptionTypes.Latest;
            }
            else if (HistoricalConfiguration == true)
            {
                option = OptionTypes.Historic;
            }
            else
            {
                // With neither box checked, no request is sent and the grid keeps its current
                // rows.
                MessageBox.Show(@"Please select a configuration list", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // This control is passed as the parent of the progress dialog.
            Model.GetConfigurationAsync(this, option);
        }

        /// <summary>
        /// Sets the logs for the tree view.
        /// </summary>
        public List<PresentationConfigurationLog> Logs
        {
            set
            {
                this.gridControlConfiguration.DataSource = typeof(PresentationConfigurationLog);
                this.gridControlConfiguration.DataSource = value;
                // Groups are expanded again after every new data source, so refreshed rows start
                // fully expanded.
                this.gridControlConfiguration.ExpandAllGroups();
            }
        }

        /// <summary>
        /// Gets the configuration when view is loaded.
        /// </summary>
        /// <param name="sender">The instance of the sender.</param>
        /// <param name="e">The event.</param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again whenever the tab is shown. Data is fetched automatically only
            // while the grid holds no log list yet.
            if (!(this.gridControlConfiguration.DataSource is List<PresentationConfigurationLog>))
            {
                // The boxes are set to match the Active request sent next, so a later Refresh
                // repeats the same query.
                this.ActiveConfiguration = true;
                this.HistoricalConfiguration = false;
                Model.GetConfigurationAsync(this, OptionTypes.Latest);  
            }
        }

        private void exportButton_Click(object sender, RoutedEventArgs e)
        {
            ISessionService session = Container.Resolve<ISessionService>();
            ICommonService service = Container.Resolve<ICommonService>();

            // Each logo path is the picture directory, a backslash, then the logo file name.
            string logo1Path = session.Session.SessionDir.PictureDir + @"\" + session.Session.ReportLogo1;
            string logo2Path = session.Session.SessionDir.PictureDir + @"\" + session.Session.ReportLogo2;

            // Find returns null when no user has the session's id, and that null is passed to the
            // report header.
            User user = service.GetUsers(session.Session.OnlineConnection.Address).Find(item => item.Id == session.Session.UserId);

            ReportHeader header = new ReportHeader("Load and Power Modes", "Configuration", string.Empty, DateTime.Now, user, logo1Path, logo2Path, ServiceLocator.Resolve<ILocalizations>());
            // The export previews the table view, so it reflects the rows and layout currently in
            // the grid.
            ExportHelper.MakeTableViewPreview(this.tableView, header, true);
        }
    }
}
