/*
 * Backs the settings dialog. Init loads the settings from the main model, keeps copies of three of
 * their values, wires both commands and copies the global connection string into ConString.
 * Submitting validates the input and saves through the main model, and the result is reported in a
 * message. Only a successful save, once its OK button is pressed, or Cancel closes the dialog, by
 * raising RequestClose with the Settings object. Init must run before the commands or Settings are
 * used, because both stay null until then.
 */
using log4net;
using log4net.Core;
using System;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    internal class SettingsViewModel : BaseViewModel, ISettingsViewModel
    {
        #region Properties and Variables

        private readonly ILocalizations _localizations;

        /// <summary>
        /// Backing field for ConString; the setter raises "ConString" on every assignment so a
        /// bound view refreshes.
        /// </summary>
        private string conString;

        public string ConString
        {
            get { return conString; }
            set
            {
                conString = value;
                OnPropertyChanged("ConString");
            }
        }

        public Settings Settings { get; set; }

        public IRelayCommand SubmitSettingsCommand { get; set; }
        public IRelayCommand CancelCommand { get; set; }
        private readonly IMainModel mainModel;
        private readonly ILog log;

        /// <summary>
        /// Values copied in Init so that Cancel can write them back into the Settings object, which
        /// the view edits directly.
        /// </summary>
        private bool originalIsDowntimeSchedulingEnabled;
        private int originalWindSpeedUpdateAverageInterval;
        private bool originalUseCelsius;

        #endregion Properties and Variables

        #region Constructor

        public SettingsViewModel(IMainModel mainModel, ILog log)
        {
            _localizations = new Localizations();
            this.mainModel = mainModel;
            this.log = log;
        }

        #endregion Constructor

        #region Init

        public override void Init()
        {
            base.Init();
            // Replaces Settings with a fresh load each time, so the copies below must be taken
            // after this line.
            Settings = mainModel.LoadSettings();

            originalIsDowntimeSchedulingEnabled = Settings.IsDowntimeSchedulingEnabled;
            originalWindSpeedUpdateAverageInterval = Settings.WindSpeedUpdateAverageInterval;
            originalUseCelsius = Settings.UseCelsius;

            SubmitSettingsCommand = new RelayCommand(SubmitSettings);
            CancelCommand = new RelayCommand(Cancel);

            ConString = Globals.ConnectionString;
        }

        #endregion Init

        #region Methods

        private void SubmitSettings(object obj)
        {
            // Invalid input has already shown its own warning, so returning here skips the save
            // and leaves the dialog open.
            if (!ValidateInput())
            {
                return;
            }
            try
            {
                // A false result shows an error whose OK only hides the message; only a successful
                // save closes the dialog, through CloseAfterSave.
                if (mainModel.SubmitSettings(Settings))
                {
                    ShowMessage(_localizations.GetLocalization("Success_Caption"),
                        _localizations.GetLocalization("SettingsSavedSuccessfully_Message"),
                        _localizations.GetLocalization("OK_Button"),
                        new RelayCommand(CloseAfterSave), null, null);
                }
                else
                {
                    ShowMessage(_localizations.GetLocalization("Error_Caption"),
                        _localizations.GetLocalization("SettingsSavedError_Message"),
                        _localizations.GetLocalization("OK_Button"),
                        new RelayCommand(HideMessage), null, null);
                }
            }
            catch (Exception e)
            {
                log.Error("SubmitSettings", e);
                // The exception text follows the localized message after a blank line.
                ShowMessage(_localizations.GetLocalization("Error_Caption"),
                    _localizations.GetLocalization("SettingSavedException_Message") + "\r\n\r\n" + e.Message,
                    _localizations.GetLocalization("OK_Button"),
                    new RelayCommand(HideMessage),
                    null, null);
            }
        }

        private bool ValidateInput()
        {
            // Intervals below 10 are rejected: 9 shows the warning, while 10 passes.
            if (Settings.WindSpeedUpdateAverageInterval < 10)
            {
                ShowMessage(_localizations.GetLocalization("Warning_Caption"),
                    _localizations.GetLocalization("WSAvgWarning_Message"), _localizations.GetLocalization("OK_Button"),
                    new RelayCommand(HideMessage),
                    null, null);
                return false;
            }
            return true;
        }

        private void Cancel(object obj)
        {
            // Only these three fields are restored; any other edits made to Settings remain.
            Settings.IsDowntimeSchedulingEnabled = originalIsDowntimeSchedulingEnabled;
            Settings.WindSpeedUpdateAverageInterval = originalWindSpeedUpdateAverageInterval;
            Settings.UseCelsius = originalUseCelsius;
            Close(null);
        }

        private void Close(object obj)
        {
            // With no subscriber, closing does nothing.
            if (RequestClose == null)
            {
                return;
            }
            // Args carries Settings, so after Cancel the listener receives the restored values.
            RequestClose(this, new RequestCloseEventArguments { Args = Settings });
        }

        #endregion Methods

        #region Events

        public event EventHandler<RequestCloseEventArguments> RequestClose;

        private void CloseAfterSave(object o)
        {
            Close(null);
        }

        #endregion Events
    }
}
