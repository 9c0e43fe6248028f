/*
 * Edits one turbine's IsEnabled switch in a dialog. Assigning Turbine records its current
 * IsEnabled as the value Cancel restores. A successful save moves that recorded value forward, so
 * a later Cancel keeps the saved state. Both Cancel and the success message close the dialog by
 * raising RequestClose with the turbine as Args.
 */
using System;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    /// <summary>
    /// Edit dialog for a turbine: only its downtime scheduling switch is edited and saved through
    /// the main model; Cancel puts the switch back as it was when the turbine was assigned.
    /// </summary>
    internal class TurbineViewModel : BaseViewModel, ITurbineViewModel
    {
        private readonly IMainModel mainModel;
        private readonly ILocalizations localizations;

        private Turbine turbine;
        private bool originalIsEnabled;

        public Turbine Turbine
        {
            get { return turbine; }
            set
            {
                turbine = value;
                // A null turbine leaves the previously recorded value in place.
                if (turbine != null)
                {
                    originalIsEnabled = turbine.IsEnabled;
                }
                OnPropertyChanged("Turbine");
            }
        }

        public IRelayCommand SubmitTurbineCommand { get; set; }
        public IRelayCommand CancelCommand { get; set; }

        public TurbineViewModel(IMainModel mainModel)
        {
            this.mainModel = mainModel;
            localizations = new Localizations();
        }

        /// <summary>
        /// The commands exist only after Init, so bindings made earlier see null.
        /// </summary>
        public override void Init()
        {
            base.Init();

            SubmitTurbineCommand = new RelayCommand(SubmitTurbine);
            CancelCommand = new RelayCommand(Cancel);
        }

        /// <summary>
        /// The awaited save decides the message. On success the recorded switch is updated, and the
        /// message's OK button closes the dialog. On failure the error message's OK only hides the
        /// message, so the dialog stays open with the edit kept for another try.
        /// </summary>
        private async void SubmitTurbine(object obj)
        {
            if (await mainModel.SubmitTurbine(Turbine))
            {
                originalIsEnabled = Turbine.IsEnabled;
                ShowMessage(localizations.GetLocalization("Success_Caption"), localizations.GetLocalization("TurbineSuccessfullySaved_Message"),
                    localizations.GetLocalization("OK_Button"), new RelayCommand(Close));
            }
            else
            {
                ShowMessage(localizations.GetLocalization("Error_Caption"), localizations.GetLocalization("ErrorSaving_Message"),
                    localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
            }
        }

        /// <summary>
        /// The switch is restored first, so the turbine passed back in RequestClose carries the
        /// original value.
        /// </summary>
        private void Cancel(object obj)
        {
            Turbine.IsEnabled = originalIsEnabled;
            Close(null);
        }

        private void Close(object obj)
        {
            RequestClose?.Invoke(this, new RequestCloseEventArguments { Args = Turbine });
        }

        public event EventHandler<RequestCloseEventArguments> RequestClose;
    }
}
