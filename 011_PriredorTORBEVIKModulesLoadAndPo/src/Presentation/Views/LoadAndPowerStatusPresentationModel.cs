using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Modules.Common.Base;
using Microsoft.Practices.Composite.Wpf.Commands;
using Priredor.TORBEVIK.Modules.LoadAndPower.Business.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ProgressDialog;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using System.Windows;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    /// <summary>
    /// Presentation model for the status view.
    /// </summary>
    public class LoadAndPowerStatusPresentationModel : TORBEVIKPresentationModel, ILoadAndPowerStatusPresentationModel, IHeaderInfoProvider<string>
    {
        #region delegates
        /// <summary>
        /// Each command is created once in the constructor, so the bound ICommand properties always
        /// return the same instance.
        /// </summary>
        private DelegateCommand<object> generalStatusCommand;
        private DelegateCommand<object> inconsistenciesCommand;
        private DelegateCommand<object> notificationUsersCommand;
        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="container">The unity container.</param>
        /// <param name="statusView">The status view.</param>
        public LoadAndPowerStatusPresentationModel(IUnityContainer container, ILoadAndPowerStatusView statusView) : base(container)
        {
            View = statusView;
            // Model and view reference each other, and the view receives this model through its
            // Model setter.
            View.Model = this;

            // None of the commands has a can-execute check, so they are always enabled and each
            // call starts a new background request.
            generalStatusCommand = new DelegateCommand<object>(GetGeneralStatusAsync);
            inconsistenciesCommand = new DelegateCommand<object>(GetInconsistenciesAsync);
            notificationUsersCommand = new DelegateCommand<object>(GetNotificationUsersAsync);
        }

        /// <summary>
        /// Gets or sets the status view.
        /// </summary>
        public ILoadAndPowerStatusView View { get; set; }

        /// <summary>
        /// Gets notification users from service level
        /// </summary>
        /// <returns>A list of LAPNotificationUser objects</returns>
        public List<LAPNotificationUser> GetNotificationUsers()
        {
            // Runs synchronously on the caller's thread, unlike GetNotificationUsersAsync.
            return this.Container.Resolve<ILoadAndPowerService>().GetNotificationUserList(this.IpAddress);
        }

        /// <summary>
        /// Gets the command that retrieves the general status.
        /// </summary>
        public ICommand GetGeneralStatusCommand
        {
            get { return generalStatusCommand; }
        }

        /// <summary>
        /// Gets the command that retrieves the inconsistencies.
        /// </summary>
        public ICommand GetInconsistenciesCommand
        {
            get { return inconsistenciesCommand; }
        }

        /// <summary>
        /// Gets the command that retrieves the notification users.
        /// </summary>
        public ICommand GetNotificationUsersCommand
        {
            get { return notificationUsersCommand; }
        }

        /// <summary>
        /// Gets header info from the model.
        /// </summary>
        public string HeaderInfo
        {
            get { return "Status"; }
        }
        
        /// <summary>
        /// Gets the general status async.
        /// </summary>
        /// <param name="param">The command parameter.</param>
        public void GetGeneralStatusAsync(object param)
        {
            // The view is passed as the dialog parent. If it is not a UIElement, the parent given
            // is null.
            ProgressDialog dialog = new ProgressDialog(View as UIElement)
            {
                DialogText = "Receiving data...",
                IsCancellingEnabled = false,                
                AutoIncrementInterval = 250
            };
            // GetGeneralStatusCallback runs on the dialog's worker thread.
            dialog.RunWorkerThread(GetGeneralStatusCallback);
        }

        /// <summary>
        /// Gets the notification users async.
        /// </summary>
        /// <param name="param">The command parameter.</param>
        public void GetNotificationUsersAsync(object param)
        {
            ProgressDialog dialog = new ProgressDialog(View as UIElement)
            {
                DialogText = "Receiving data...",
                IsCancellingEnabled = false,                
                AutoIncrementInterval = 250
            };
            // GetNotificationUserCallback runs on the dialog's worker thread.
            dialog.RunWorkerThread(GetNotificationUserCallback);
        }

        /// <summary>
        /// Gets the inconsistencies async.
        /// </summary>
        /// <param name="param">The command parameter.</param>
        public void GetInconsistenciesAsync(object param)
        {
            ProgressDialog dialog = new ProgressDialog(View as UIElement)
            {
                DialogText = "Receiving data...",
                IsCancellingEnabled = false,                
                AutoIncrementInterval = 250
            };
            // GetInconsistenciesCallback runs on the dialog's worker thread.
            dialog.RunWorkerThread(GetInconsistenciesCallback);
        }

        /// <summary>
        /// Gets the general status from the service in the background worker.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The DoWork event args.</param>
        private void GetGeneralStatusCallback(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ((System.ComponentModel.BackgroundWorker)sender).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(getGeneralStatusCallback_RunWorkerCompleted);
            // Completion is subscribed inside DoWork. RunWorkerCompleted is raised only after
            // DoWork returns, so the handler is attached in time.
            ILoadAndPowerService service = this.Container.Resolve<ILoadAndPowerService>();
            
            // An exception thrown here surfaces as e.Error in the completed handler instead of
            // crashing the worker.
            e.Result = service.GetGenerelStatus(this.IpAddress);
        }

        /// <summary>
        /// Gets the notification users from the service in the background worker.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The DoWork event args.</param>
        private void GetNotificationUserCallback(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ((System.ComponentModel.BackgroundWorker)sender).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(getNotificationUserCallback_RunWorkerCompleted);
            ILoadAndPowerService service = this.Container.Resolve<ILoadAndPowerService>();

            // The raw service list is handed to the view unchanged, with no presentation
            // translation.
            e.Result = service.GetNotificationUserList(this.IpAddress);
        }

        /// <summary>
        /// Gets the inconsistencies from the service in the background worker.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The DoWork event args.</param>
        private void GetInconsistenciesCallback(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            ((System.ComponentModel.BackgroundWorker)sender).RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(getInconsistenciesCallback_RunWorkerCompleted);
            ILoadAndPowerService service = this.Container.Resolve<ILoadAndPowerService>();

            // The raw list is translated item by item on the UI thread in the completed handler.
            e.Result = service.GetInconsistencyList(this.IpAddress);
        }

        /// <summary>
        /// Calls on main thread when the general status is ready.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The RunWorkerCompleted event args.</param>
        private void getGeneralStatusCallback_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Result is read only when no error occurred, because reading Result after a
                // failure throws.
                if (e.Error == null)
                {
                    LAPGenerelStatus status = e.Result as LAPGenerelStatus;
                    View.GeneralStatus = LAPGenerelStatusFactory.Translate(status);
                }
                else
                {
                    // On a failure the current general status stays on screen and the error is
                    // shown through the shell.
                    this.Container.Resolve<IShellView>().ShowDialog(e.Error, "Communication error - retrieving status...");
                }
            }
            finally
            {
                ((BackgroundWorker)sender).RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(getGeneralStatusCallback_RunWorkerCompleted);
            }
        }
        
        /// <summary>
        /// Calls on main thread when the notification users are ready.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The RunWorkerCompleted event args.</param>
        private void getNotificationUserCallback_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The finally block removes the handler whether the update succeeds or throws.
            try
            {
                if (e.Error == null)
                {
                    List<LAPNotificationUser> notificationUsers = e.Result as List<LAPNotificationUser>;
                    // A result that is not a List<LAPNotificationUser> reaches the view as null.
                    View.NotificationUsers = notificationUsers;
                }
                else
                {
                    this.Container.Resolve<IShellView>().ShowDialog(e.Error, "Communication error - retrieving notification users...");
                }
            }
            finally
            {
                ((BackgroundWorker)sender).RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(getNotificationUserCallback_RunWorkerCompleted);
            }
        }

        /// <summary>
        /// Calls on main thread when the inconsistencies are ready.
        /// </summary>
        /// <param name="sender">The instance of the background worker.</param>
        /// <param name="e">The RunWorkerCompleted event args.</param>
        private void getInconsistenciesCallback_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                {
                    List<LAPInconsistency> inconsistencies = e.Result as List<LAPInconsistency>;
                    List<PresentationInconsistency> presentationInconsistencies = new List<PresentationInconsistency>();

                    // The loop needs a non-null list. A null result here would throw, and the
                    // handler would still be removed in finally.
                    foreach (LAPInconsistency item in inconsistencies)
                    {
                        presentationInconsistencies.Add(LAPInconistencyFactory.Translate(item));
                    }
                    // A new list replaces the view's inconsistencies on every completed request.
                    View.Inconsistencies = presentationInconsistencies;
                }
                else
                {
                    // Errors are reported through the shell, and the view keeps its previous
                    // inconsistencies.
                    this.Container.Resolve<IShellView>().ShowDialog(e.Error, "Communication error - retrieving inconsistencies...");
                }
            }
            finally
            {
                ((BackgroundWorker)sender).RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(getInconsistenciesCallback_RunWorkerCompleted);
            }
        }
    }
}
