using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Base;
using System.Windows;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ProgressDialog;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    /// <summary>
    /// Presentation model for the LoadAndPowerConfigurationView.
    /// </summary>
    public class LoadAndPowerConfigurationPresentationModel : TORBEVIKPresentationModel, ILoadAndPowerConfigurationPresentationModel, IHeaderInfoProvider<string>
    {
        /// <summary>
        /// Kept in a field because the DoWork callback only receives the worker and its args. A
        /// second request started before the first finishes overwrites it.
        /// </summary>
        private OptionTypes option;

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="container">The unit continer.</param>
        /// <param name="configurationView">The configurationView.</param>
        public LoadAndPowerConfigurationPresentationModel(
            IUnityContainer container,
            ILoadAndPowerConfigurationView configurationView) : base(container)
        {
            // Model and view reference each other. The view's DataContext becomes this model.
            View = configurationView;
            View.Model = this;
        }

        #endregion
        #region ILoadAndPowerConfigurationPresentationModel Members

        /// <summary>
        /// Gets or sets the configurationView.
        /// </summary>
        public ILoadAndPowerConfigurationView View
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the inconsistency list from the service.
        /// </summary>
        /// <returns>A list of LAPInconsistency objects.</returns>
        public List<LAPInconsistency> GetInconsistency()
        {
            // Runs synchronously on the caller's thread, unlike the configuration fetch.
            return this.Container.Resolve<ILoadAndPowerService>().GetInconsistencyList(base.IpAddress);
        }

        /// <summary>
        /// Gets header info from the model.
        /// </summary>
        public string HeaderInfo
        {
            get { return "Configuration"; }
        }

        /// <summary>
        /// Gets the configuration async.
        /// </summary>
        /// <param name="parent">The visual parent for the dialog.</param>
        /// <param name="option">The option type for filtration on service.</param>
        public void GetConfigurationAsync(UIElement parent, OptionTypes option)
        {
            // Stored before the worker starts, so the worker reads the option chosen for this
            // request.
            this.option = option;
            ProgressDialog dialog = new ProgressDialog(parent)
            {
                DialogText = "Receiving data...",
                IsCancellingEnabled = false,                
                AutoIncrementInterval = 250
            };
            // GetConfigurationCallback runs on the dialog's worker thread, and the result comes
            // back through RunWorkerCompleted.
            dialog.RunWorkerThread(GetConfigurationCallback);
        }

        /// <summary>
        /// Gets data from the service in the background worker.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The Dowork event args.</param>
        private void GetConfigurationCallback(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ((System.ComponentModel.BackgroundWorker)sender).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(getConfigurationCallback_RunWorkerCompleted);
            // The service is resolved and called on the worker thread, so the UI stays responsive
            // while the site answers.
            ILoadAndPowerService service = this.Container.Resolve<ILoadAndPowerService>();
            e.Result = service.GetConfigurationLogList(this.IpAddress, option);
        }

        /// <summary>
        /// Calls on main thread when configuration is ready.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The RunWorkerCompleted event args.</param>
        private void getConfigurationCallback_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The finally block always removes the handler, even if translating or assigning the
            // logs throws.
            try
            {
                // Result is read only when no error occurred, because reading Result after a
                // failure throws.
                if (e.Error == null)
                {
                    // Any result that is not a List<LAPConfigurationLog> arrives here as null.
                    List<LAPConfigurationLog> logs = e.Result as List<LAPConfigurationLog>;
                    // RunWorkerCompleted is raised on the thread that started the worker, so the
                    // view can be touched here.
                    this.View.Logs = LAPConfigurationLogFactory.Translate(logs);
                }
                else
                {
                    this.Container.Resolve<IShellView>().ShowDialog(e.Error, "Communication error - retrieving configuration...");
                }
            }
            finally
            {
                ((BackgroundWorker)sender).RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(getConfigurationCallback_RunWorkerCompleted);
            }
        }
        #endregion

    }
}
