/*
 * Edits one downtime schedule for a dialog. The wind speeds and the maximum start temperature are
 * held as text for the user to type. They are checked by an attribute validator, and again by
 * ValidateInput, before SubmitSchedule writes them back to the entity and hands it to the main
 * model. Init must run before use, since it creates the commands and the default schedule. Setting
 * DowntimeSchedule also keeps a copy, which Cancel uses to restore the entity's fields before
 * raising RequestClose.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Documents;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
using System.Collections.Generic;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public class DowntimeScheduleViewModel: BaseViewModel, IDowntimeScheduleViewModel
    {
        /// <summary>
        /// Created in the constructor, so each view model loads the localization files itself.
        /// </summary>
        private readonly ILocalizations _localizations;

        private DowntimeSchedule _downtimeSchedule;
        private bool _useCelsius;

        private string _maxStopWindSpeed;
        private string _minStartWindSpeed;
        private string _maxStartAmbientTemperature;
        private double _minStopAmbientTemperature;

        public event EventHandler<RequestCloseEventArguments> RequestClose;
        /// <summary>
        /// Snapshot taken whenever DowntimeSchedule is set; Cancel copies its values back.
        /// </summary>
        private DowntimeSchedule _downtimeScheduleClone;
        private readonly IMainModel _mainModel;

        public DowntimeSchedule DowntimeSchedule
        {
            get => _downtimeSchedule;
            set
            {
                _downtimeSchedule = value;
                // Copies the incoming schedule before any editing, so Cancel has the values to
                // restore.
                _downtimeScheduleClone = value.Copy();

                MaxStopWindSpeed = _downtimeSchedule.MaxStopWindSpeed.ToString(CultureInfo.CurrentCulture);
                MinStartWindSpeed = _downtimeSchedule.MinStartWindSpeed.ToString(CultureInfo.CurrentCulture);
                MinStopAmbientTemperature = _downtimeSchedule.MinStopAmbientTemperature;
                MaxStartAmbientTemperature = _downtimeSchedule.MaxStartAmbientTemperature.ToString(CultureInfo.CurrentCulture);

                OnPropertyChanged(nameof(DowntimeSchedule));
            }
        }

        public bool UseCelsius
        {
            get => _useCelsius;
            set
            {
                _useCelsius = value;
                OnPropertyChanged(nameof(UseCelsius));
            }
        }
        
        [CustomValidation(typeof(DowntimeScheduleViewModel), "ValidateDouble")]
        public string MaxStopWindSpeed
        {
            get => _maxStopWindSpeed;
            set {
                _maxStopWindSpeed = value;
                OnPropertyChanged(nameof(MaxStopWindSpeed));
            }
        }

        [CustomValidation(typeof(DowntimeScheduleViewModel), "ValidateDouble")]
        public string MinStartWindSpeed
        {
            get => _minStartWindSpeed;
            set {
                _minStartWindSpeed = value;
                OnPropertyChanged(nameof(MinStartWindSpeed));
            }
        }

        [CustomValidation(typeof(DowntimeScheduleViewModel), "ValidateDouble")]
        public string MaxStartAmbientTemperature
        {
            get => _maxStartAmbientTemperature;
            set {
                _maxStartAmbientTemperature = value;
                OnPropertyChanged(nameof(MaxStartAmbientTemperature));
            }
        }

        /// <summary>
        /// Unlike the other three limits, this one is a double, so the view binds to the number
        /// directly.
        /// </summary>
        [CustomValidation(typeof(DowntimeScheduleViewModel), "ValidateDouble")]
        public double MinStopAmbientTemperature
        {
            get => _minStopAmbientTemperature;
            set {
                _minStopAmbientTemperature = value;
                OnPropertyChanged(nameof(MinStopAmbientTemperature));
            }
        }

        /// <summary>
        /// Static method named by the CustomValidation attributes. Whichever property is being
        /// validated, it checks all four values on the instance taken from the context and returns
        /// only the first failure, tagged with that property's name. Double.TryParse here uses the
        /// current culture, and ToString on a string returns the same string.
        /// </summary>
        public static ValidationResult ValidateDouble(object obj, ValidationContext context )
        {
            DowntimeScheduleViewModel vm = (DowntimeScheduleViewModel) context.ObjectInstance;

            if ( vm.MaxStopWindSpeed != null &&  !Double.TryParse(vm.MaxStopWindSpeed.ToString(CultureInfo.CurrentCulture), out _) )
            {
                return new ValidationResult(vm._localizations.GetLocalization("MaxStopWindSpeedIsNotADouble"), new List<string>(){nameof(MaxStopWindSpeed)});
            }

            if ( vm.MinStartWindSpeed != null && !Double.TryParse(vm.MinStartWindSpeed.ToString(CultureInfo.CurrentCulture), out _) )
            {
                return new ValidationResult(vm._localizations.GetLocalization("MinStartWindSpeedIsNotADouble"), new List<string>(){nameof(MinStartWindSpeed)});
            }

            // The temperature is already a double, so this check runs on its invariant-culture
            // text rather than on typed input.
            if (!Double.TryParse(vm.MinStopAmbientTemperature.ToString(CultureInfo.InvariantCulture), out _) )
            {
                return new ValidationResult(vm._localizations.GetLocalization("MinStopAmbientTemperatureIsNotADouble"), new List<string>(){nameof(MinStopAmbientTemperature)});
            }


            if ( vm.MaxStartAmbientTemperature != null && !Double.TryParse(vm.MaxStartAmbientTemperature.ToString(CultureInfo.CurrentCulture), out _) )
            {
                return new ValidationResult(vm._localizations.GetLocalization("MaxStartAmbientTemperatureIsNotADouble"), new List<string>(){nameof(MaxStartAmbientTemperature)});
            }

            return ValidationResult.Success;
        }

        public IRelayCommand SubmitScheduleCommand { get; set; }
        public IRelayCommand CancelCommand { get; set; }

        public DowntimeScheduleViewModel(IMainModel mainModel)
        {
            _localizations = new Localizations();
            _mainModel = mainModel;
        }

        public override void Init()
        {
            base.Init();

            // Submit can run only while HasErrors is false; Cancel is always available.
            SubmitScheduleCommand = new RelayCommand(SubmitSchedule, o=>!HasErrors);
            CancelCommand = new RelayCommand(Cancel);

            // The default schedule starts and ends today, so ValidateInput rejects it until the
            // end date is moved past the start.
            DowntimeSchedule = new DowntimeSchedule(){Id = 0, IsEnabled = true, StartDate = DateTime.Today, EndDate = DateTime.Today};

            // Whether temperatures show in Celsius comes from the main model's settings.
            UseCelsius = _mainModel.Settings.UseCelsius;
        }

        private void SubmitSchedule(object obj)
        {
            // Nothing is written to the entity unless every check passes.
            if (!ValidateInput())
            {
                return;    
            }

            DowntimeSchedule.MaxStopWindSpeed = Convert.ToDouble(MaxStopWindSpeed);
            DowntimeSchedule.MinStartWindSpeed = Convert.ToDouble(MinStartWindSpeed);
            DowntimeSchedule.MinStopAmbientTemperature = MinStopAmbientTemperature;
            DowntimeSchedule.MaxStartAmbientTemperature = Convert.ToDouble(MaxStartAmbientTemperature);

            // On success, the OK button closes the dialog. On failure, it only hides the message
            // so the user can correct the input and retry.
            if (  _mainModel.SubmitSchedule(DowntimeSchedule) )
            {
                ShowMessage(_localizations.GetLocalization("Success_Caption"), _localizations.GetLocalization("ScheduleSuccessFullySaved_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(Close));
            }
            else
            {
                ShowMessage(_localizations.GetLocalization("Error_Caption"), _localizations.GetLocalization("ErrorSaving_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure. That failure is shown as a
        /// localized message whose OK button just hides it.
        /// </summary>
        private bool ValidateInput()
        {
            if (string.IsNullOrEmpty(DowntimeSchedule.Name))
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("NameCannotBeEmpty_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            // The name may be at most 128 characters; a null or empty name was already rejected
            // above.
            if (DowntimeSchedule.Name.Length > 128)
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("NameLengthValidation_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            // A null description is allowed; one that is too long reports its actual length, for
            // example 1500.
            if (DowntimeSchedule.Description != null && DowntimeSchedule.Description.Length > 1024)
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), $"{_localizations.GetLocalization("DescriptionLengthValidation_Message")}\r\n\r\n({_localizations.GetLocalization("LengthIs_Message")} {DowntimeSchedule.Description.Length})", _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            // The end must be strictly after the start, so equal dates fail.
            if (DowntimeSchedule.EndDate <= DowntimeSchedule.StartDate)
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("EndDataValidation_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            if (DowntimeSchedule.IsRecurring)
            {
                // A recurring schedule must stay within one calendar year, so a December start
                // with a January end fails.
                if (DowntimeSchedule.EndDate.Year != DowntimeSchedule.StartDate.Year)
                {
                    ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("SameYear_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                    return false;
                }
            }

            // ToString on these strings returns them unchanged, so parsing uses the current
            // culture. If either value fails to parse, the decimal message is shown.
            var maxStopWindSuccess = Double.TryParse(MaxStopWindSpeed.ToString(CultureInfo.InvariantCulture), out double maxStopWindSpeed);
            var minStartWindSuccess= Double.TryParse(MinStartWindSpeed.ToString(CultureInfo.InvariantCulture), out double minStartWindSpeed);

            if ( maxStopWindSuccess && minStartWindSuccess ) 
            {
                // The stop speed must be strictly below the start speed: 25 and 20 fail, as do 20
                // and 20.
                if ( maxStopWindSpeed >= minStartWindSpeed ) 
                {
                    ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("MaxStopWSLessThanMin_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                    return false;
                }
            }
            else 
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("MaxStopWSDecimal_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            // Both temperatures must parse, and the minimum stop must be strictly above the
            // maximum start: 5 and 5 fail, while 6 and 5 pass.
            if ( Double.TryParse(MaxStartAmbientTemperature.ToString(CultureInfo.InvariantCulture), out double maxStartAmbTemp) && 
                 Double.TryParse(MinStopAmbientTemperature.ToString(CultureInfo.CurrentCulture), out double minStopAmbTemp) )

            {
                if ( minStopAmbTemp <= maxStartAmbTemp ) 
                {
                    ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("MinStopTempGreatherThanMax_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                    return false;
                }
            }
            else 
            {
                ShowMessage(_localizations.GetLocalization("Valication_Caption"), _localizations.GetLocalization("MinStopTempValidation_Message"), _localizations.GetLocalization("OK_Button"), new RelayCommand(HideMessage));
                return false;
            }

            return true;
        }

        private void Cancel( object obj)
        {
            // Restores each listed field on the same instance rather than replacing the object.
            // This undoes edits made through bindings or written by SubmitSchedule.
            DowntimeSchedule.Description = _downtimeScheduleClone.Description;
            DowntimeSchedule.EndDate = _downtimeScheduleClone.EndDate;
            DowntimeSchedule.IsEnabled = _downtimeScheduleClone.IsEnabled;
            DowntimeSchedule.IsRainSensorEnabled = _downtimeScheduleClone.IsRainSensorEnabled;
            DowntimeSchedule.IsRecurring = _downtimeScheduleClone.IsRecurring;
            DowntimeSchedule.MaxStartAmbientTemperature = _downtimeScheduleClone.MaxStartAmbientTemperature;
            DowntimeSchedule.MaxStopWindSpeed = _downtimeScheduleClone.MaxStopWindSpeed;
            DowntimeSchedule.MinStartWindSpeed = _downtimeScheduleClone.MinStartWindSpeed;
            DowntimeSchedule.MinStopAmbientTemperature = _downtimeScheduleClone.MinStopAmbientTemperature;
            DowntimeSchedule.Name = _downtimeScheduleClone.Name;
            DowntimeSchedule.RainTransitionDelay = _downtimeScheduleClone.RainTransitionDelay;
            DowntimeSchedule.StartDate = _downtimeScheduleClone.StartDate;
            DowntimeSchedule.SunriseOffset = _downtimeScheduleClone.SunriseOffset;
            DowntimeSchedule.SunsetOffset = _downtimeScheduleClone.SunsetOffset;

            Close(null);
        }

        private void Close(object obj)
        {
            // Passes the schedule as Args, so whoever handles RequestClose receives the edited or
            // restored entity.
            RequestClose?.Invoke(this, new RequestCloseEventArguments {Args = DowntimeSchedule});
        }

    }
}
