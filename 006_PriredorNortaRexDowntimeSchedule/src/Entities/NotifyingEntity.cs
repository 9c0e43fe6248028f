/*
 * Base of the bindable entities: each property setter calls Set, which stores the value and raises
 * PropertyChanged only on a real change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// Raises PropertyChanged for the entity properties the views bind to.
    /// </summary>
    [DataContract]
    public abstract class NotifyingEntity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Equal values return early with no event. For strings this is value equality, so
            // setting the same text again raises nothing.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
