/*
 * User control that shows the general load and power status, a notification user grid and an
 * inconsistency grid. Data arrives through write-only setters that bind each control directly. On
 * load, if no status has been set yet, the control asks its model for all three lists
 * asynchronously. Two export handlers build a report header from the session and open a print
 * preview of one table.
 */
using Microsoft.Practices.Unity;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.DependencyInjections;
using Priredor.TORBEVIK.Modules.Common.Localization;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    /// <summary>
    /// Interaction logic for LoadAndPowerStatusView.xaml
    /// </summary>
    public partial class LoadAndPowerStatusView : UserControl, ILoadAndPowerStatusView
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">The application's unity container.</param>
        public LoadAndPowerStatusView(IUnityContainer container)
        {
            // InitializeComponent creates the named labels and grids that the setters and handlers
            // use, so it must run before anything touches them.
            this.InitializeComponent();
            this.Name = ViewName;
            this.Container = container;
        }

        #endregion


        #region data binding

        /// <summary>
        /// The model is the control's DataContext, so XAML bindings on the control resolve against
        /// it; the getter gives null if the DataContext is something else.
        /// </summary>
        public ILoadAndPowerStatusPresentationModel Model
        {
            get { return (this.DataContext as ILoadAndPowerStatusPresentationModel); }
            set { this.DataContext = value; }
        }


        /// <summary>
        /// Sets the general load and power status shown in the status labels.
        /// </summary>
        /// <value>The general status.</value>
        public PresentationLAPGenerelStatus GeneralStatus
        {
            // Each label gets the status as its own DataContext, overriding the inherited model,
            // so the label bindings read the status properties.
            set
            {
                this.labelLPState.DataContext = value;
                this.labelNotificationState.DataContext = value;
                this.labelNumberOfParkUnitsConfigured.DataContext = value;
                this.labelNumberOfParkUnitsNotConfigured.DataContext = value;
            }
        }

        public List<LAPNotificationUser> NotificationUsers
        {
            set
            {
                this.gridControl1.DataSource = typeof(LAPNotificationUser);
                this.gridControl1.DataSource = value; 
            }
        }

        public List<PresentationInconsistency> Inconsistencies
        {
            set
            {
                this.gridControl2.DataSource = typeof(PresentationInconsistency);
                this.gridControl2.DataSource = value;
                try
                {
                    // Grouping by the ParkUnitId column and expanding the groups happen after the
                    // data is bound. Any exception here is only written to the console, so the
                    // setter does not throw from it.
                    this.gridControl2.GroupBy("ParkUnitId");
                    this.gridControl2.ExpandAllGroups();
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }
        }

        #endregion

        #region IView Members

        /// <summary>
        /// Gets the view name.
        /// </summary>
        /// <value>The view name.</value>
        public string ViewName
        {
            get { return "LoadAndPowerStatusView"; }
        }

        public void OnViewActivated()
        {
        }

        public void OnViewDeactivated()
        {

        }
        #endregion

        #region private properties
        /// <summary>
        /// Gets or sets the unity container object.
        /// </summary>
        /// <value>The unity container.</value>
        private IUnityContainer Container
        {
            get;
            set;
        }
        #endregion

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The status label's DataContext is set only by GeneralStatus, so null means nothing
            // has been loaded yet; a later Loaded event after the data has arrived does not fetch
            // again.
            if (this.labelLPState.DataContext as PresentationLAPGenerelStatus == null)
            {

                // The three requests are started one after another without waiting, and no result
                // comes back to this handler.
                this.Model.GetGeneralStatusAsync(sender);
                this.Model.GetInconsistenciesAsync(sender);
                this.Model.GetNotificationUsersAsync(sender);
            }
        }

        private void buttonExportNotificationUsers_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Export_click(object sender, RoutedEventArgs e)
        {
            ISessionService session = this.Container.Resolve<ISessionService>();
            ICommonService service = this.Container.Resolve<ICommonService>();
            // Logo paths join the picture directory and the file name with a backslash, so C:\Pics
            // and logo.png give C:\Pics\logo.png.
            string logo1Path = session.Session.SessionDir.PictureDir + "\\" + session.Session.ReportLogo1;
            string logo2Path = session.Session.SessionDir.PictureDir + "\\" + session.Session.ReportLogo2;
            // The report user is the entry in the connection's user list whose Id matches the
            // session's UserId.
            User user = service.GetUsers(session.Session.OnlineConnection.Address).Find(item => item.Id == session.Session.UserId);
            ReportHeader header = new ReportHeader("Load and Power Modes", "Notification profiles", "", DateTime.Now, user, logo1Path, logo2Path, ServiceLocator.Resolve<ILocalizations>());
            ExportHelper.MakeTableViewPreview(this.tableViewNotificationUsers, header, true);
        }
        /// <summary>
        /// Same steps as Export_click, differing only in the subtitle, the "Turbine (SCADA)" third
        /// header text and the inconsistency table.
        /// </summary>
        private void ExportInconsistency_click(object sender, RoutedEventArgs e)
        {
            ISessionService session = this.Container.Resolve<ISessionService>();
            ICommonService service = this.Container.Resolve<ICommonService>();
            string logo1Path = session.Session.SessionDir.PictureDir + "\\" + session.Session.ReportLogo1;
            string logo2Path = session.Session.SessionDir.PictureDir + "\\" + session.Session.ReportLogo2;
            User user = service.GetUsers(session.Session.OnlineConnection.Address).Find(item => item.Id == session.Session.UserId);
            ReportHeader header = new ReportHeader("Load and Power Modes", "Inconsistencies", "Turbine (SCADA)", DateTime.Now, user,logo1Path,logo2Path, ServiceLocator.Resolve<ILocalizations>());
            ExportHelper.MakeTableViewPreview(this.tableViewInconsistency, header, true);
        }
    }
}
