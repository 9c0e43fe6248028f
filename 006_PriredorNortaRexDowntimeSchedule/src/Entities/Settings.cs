/*
 * Carries the user settings as a bindable data-contract entity. DataContractSerializer writes and
 * reads the three DataMember properties and leaves the inherited PropertyChanged event out.
 */
using System.Runtime.Serialization;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// Scheduling switch and wind speed averaging interval (database) and the temperature unit
    /// (preferences file).
    /// </summary>
    [DataContract]
    public class Settings : NotifyingEntity
    {
        private bool isDowntimeSchedulingEnabled;
        /// <summary>
        /// The averaging interval is a whole number, and nothing here sets its unit or range.
        /// </summary>
        private int windSpeedUpdateAverageInterval;
        private bool useCelsius;

        [DataMember]
        public bool IsDowntimeSchedulingEnabled { get => isDowntimeSchedulingEnabled; set => Set(ref isDowntimeSchedulingEnabled, value); }

        [DataMember]
        public int WindSpeedUpdateAverageInterval { get => windSpeedUpdateAverageInterval; set => Set(ref windSpeedUpdateAverageInterval, value); }

        [DataMember]
        public bool UseCelsius { get => useCelsius; set => Set(ref useCelsius, value); }
    }
}
