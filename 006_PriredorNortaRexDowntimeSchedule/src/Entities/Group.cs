using System;
using System.Collections.ObjectModel;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// A named group of turbines that schedules can be linked to as a whole. Sorted by name.
    /// </summary>
    public class Group : NotifyingEntity, IComparable<Group>, IComparable
    {
        private int id;
        private string name;
        private string description;
        private bool isEnabled;

        public int Id { get => id; set => Set(ref id, value); }
        public string Name { get => name; set => Set(ref name, value); }
        public string Description { get => description; set => Set(ref description, value); }
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }

        /// <summary>
        /// The member turbines, refilled from the model when the group is shown under a schedule.
        /// </summary>
        public ObservableCollection<Turbine> Turbines { get; } = new ObservableCollection<Turbine>();

        public int CompareTo(Group other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as Group);
        }
    }
}
