/*
 * Declares an exception for entity translation failures and a toggle whose IsChecked setter sets
 * IsEnabled to the opposite value, then raises PropertyChanged for IsEnabled so bound controls
 * refresh.
 */
using System;
using System.ComponentModel;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    [Serializable]
    public class EntityTranslatorException : Exception
    {        
        public EntityTranslatorException() { }
        public EntityTranslatorException(string message) : base(message) { }
        public EntityTranslatorException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class TogglePair : INotifyPropertyChanged
    {
        private bool isChecked;
        public bool IsChecked
            {
                get
                {
                    return isChecked;
                }
                set
                {
                    isChecked = value;
                    // Setting true leaves IsEnabled false, and setting false re-enables it.
                    IsEnabled = !value;
                    Notify("IsEnabled");
                }
            }
        public bool IsEnabled { get; set; }

        private void Notify(string propertyName)
            {
                // Copying the handler first means a subscriber detaching after the null check
                // cannot cause a null invocation.
                var handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }
        
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
