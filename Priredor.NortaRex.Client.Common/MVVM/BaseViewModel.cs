/*
 * Reflection does most of the work: OnPropertyChanged raises PropertyChanged, then ErrorsChanged
 * for every property carrying a ValidationAttribute, then re-queries each command property
 * declared by a subclass. Validation is not cached; HasErrors and GetErrors both run Validate,
 * which reads every validated property and checks each of its attributes. ShowMessage fills the
 * message properties and sets IsMessageVisible last; HideMessage only clears that flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Priredor.NortaRex.Client.Common.MVVM
{
    /// <summary>
    /// Base of all view models: property change notification, validation from the view model's
    /// DataAnnotations attributes, a busy flag and one message with up to two buttons, which the
    /// DialogWindow theme shows.
    /// </summary>
    public class BaseViewModel : IBaseViewModelInterface, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        #region Properties

        private bool isBusy;

        public bool IsBusy
        {
            get { return isBusy; }
            // Notifies on every assignment, even when the value is unchanged, which also triggers
            // the validation and command re-query in OnPropertyChanged.
            set
            {
                isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        private bool isMessageVisible;

        public bool IsMessageVisible
        {
            get { return isMessageVisible; }
            // Private, so only ShowMessage and HideMessage can show or hide the message.
            private set
            {
                isMessageVisible = value;
                OnPropertyChanged(nameof(IsMessageVisible));
            }
        }

        /// <summary>
        /// These have no notifying setters; ShowMessage raises their change notices after all six
        /// are set.
        /// </summary>
        public string MessageCaption { get; private set; }
        public string MessageText { get; private set; }
        public string MessageButton1 { get; private set; }
        public IRelayCommand MessageCommand1 { get; private set; }
        public string MessageButton2 { get; private set; }
        public IRelayCommand MessageCommand2 { get; private set; }

        public bool HasErrors
        {
            // Runs the full validation on each read; true as soon as any attribute of any
            // validated property fails.
            get { return Validate().Any(); }
        }

        #endregion Properties

        #region Methods

        public virtual void Init()
        {
        }

        /// <summary>
        /// Besides PropertyChanged, a change may alter the validation state, so the validated
        /// properties report their errors again and commands with a condition are re-queried.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            // Skipped when nobody listens, which avoids the reflection over properties.
            if (ErrorsChanged != null)
            {
                foreach (var property in ValidatedProperties())
                {
                    ErrorsChanged(this, new DataErrorsChangedEventArgs(property.Name));
                }
            }

            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Only non-indexed IRelayCommand properties declared outside BaseViewModel are
                // re-queried, so MessageCommand1 and MessageCommand2 are left out; a null command
                // value is skipped.
                if (typeof(IRelayCommand).IsAssignableFrom(property.PropertyType) && property.DeclaringType != typeof(BaseViewModel) && property.GetIndexParameters().Length == 0)
                {
                    (property.GetValue(this) as IRelayCommand)?.RaiseCanExecuteChanged();
                }
            }
        }

        public IEnumerable GetErrors(string propertyName)
        {
            // A null or empty name returns the errors of all validated properties; otherwise a
            // result counts when its MemberNames holds the name. The same message from two
            // attributes appears once because of Distinct.
            return Validate()
                .Where(r => string.IsNullOrEmpty(propertyName) || r.MemberNames.Contains(propertyName))
                .Select(r => r.ErrorMessage)
                .Distinct()
                .ToList();
        }

        public void ShowMessage(string caption, string text, string button, IRelayCommand command)
        {
            ShowMessage(caption, text, button, command, null, null);
        }

        /// <summary>
        /// Only sets properties, so it may be called from any thread; a second button is shown
        /// when its text is given.
        /// </summary>
        public void ShowMessage(string caption, string text, string button1, IRelayCommand command1, string button2, IRelayCommand command2)
        {
            MessageCaption = caption;
            MessageText = text;
            MessageButton1 = button1;
            MessageCommand1 = command1;
            MessageButton2 = button2;
            MessageCommand2 = command2;

            // Each call also re-raises ErrorsChanged and re-queries the commands, so one
            // ShowMessage does that seven times; IsMessageVisible comes last so texts and commands
            // are in place when the message appears.
            OnPropertyChanged(nameof(MessageCaption));
            OnPropertyChanged(nameof(MessageText));
            OnPropertyChanged(nameof(MessageButton1));
            OnPropertyChanged(nameof(MessageCommand1));
            OnPropertyChanged(nameof(MessageButton2));
            OnPropertyChanged(nameof(MessageCommand2));
            IsMessageVisible = true;
        }

        /// <summary>
        /// The parameter lets it serve as a RelayCommand action; texts and commands stay set until
        /// the next ShowMessage replaces them.
        /// </summary>
        public void HideMessage(object obj)
        {
            IsMessageVisible = false;
        }

        /// <summary>
        /// Bindings read every property again, e.g. the commands that Init sets without notice.
        /// </summary>
        internal void OnAllPropertiesChanged()
        {
            // An empty property name tells bindings that all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        private IEnumerable<PropertyInfo> ValidatedProperties()
        {
            // Inherited attributes count too, and indexers are excluded because GetValue without
            // index arguments would fail on them.
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0 && p.IsDefined(typeof(ValidationAttribute), true));
        }

        private List<ValidationResult> Validate()
        {
            var results = new List<ValidationResult>();

            foreach (var property in ValidatedProperties())
            {
                var context = new ValidationContext(this) { MemberName = property.Name };
                var value = property.GetValue(this);

                foreach (var attribute in property.GetCustomAttributes<ValidationAttribute>(true))
                {
                    var result = attribute.GetValidationResult(value, context);
                    // ValidationResult.Success is null, so only failures are kept; a property with
                    // two failing attributes adds two results.
                    if (result != ValidationResult.Success)
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }

        #endregion Methods
    }
}
