/*
 * A bindable park unit that sorts by name, so lists of turbines can be ordered with Sort.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// A park unit; IsEnabled says whether downtime scheduling applies to it. Sorted by name.
    /// </summary>
    public class Turbine : NotifyingEntity, IComparable<Turbine>, IComparable
    {
        private int id;
        private bool isEnabled;
        private string name;
        private int serialNumber;
        private string type;

        public int Id { get => id; set => Set(ref id, value); }
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }
        public string Name { get => name; set => Set(ref name, value); }
        public int SerialNumber { get => serialNumber; set => Set(ref serialNumber, value); }
        public string Type { get => type; set => Set(ref type, value); }

        /// <summary>
        /// A null other counts as smaller (result 1). The comparison is culture-aware and ignores
        /// case: "T01" and "t01" compare equal, and "T10" sorts before "T2" because the text is
        /// compared character by character, not as numbers.
        /// </summary>
        public int CompareTo(Turbine other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as Turbine);
        }
    }
}
