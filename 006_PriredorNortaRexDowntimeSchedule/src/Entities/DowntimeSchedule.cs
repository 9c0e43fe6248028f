/*
 * Holds one downtime schedule as a bindable entity. Each setter goes through NotifyingEntity.Set,
 * so a view hears of a change only when the new value differs from the stored one. Copy gives a
 * duplicate that can be edited on its own, and the two CompareTo methods let lists of schedules be
 * sorted by name.
 */
using System;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// A downtime schedule: the period and the wind, temperature and rain limits in which the
    /// linked turbines are stopped. Temperatures are kept in Celsius. Sorted by name.
    /// </summary>
    public class DowntimeSchedule : NotifyingEntity, IComparable<DowntimeSchedule>, IComparable
    {
        /// <summary>
        /// Id is the key for the model's per-schedule lookups, such as TurbinesByDowntimeSchedule
        /// read in AddTurbinesViewModel.
        /// </summary>
        private int id;
        private bool isEnabled;
        private string name;
        private string description;
        private DateTime startDate;
        private DateTime endDate;
        private bool isRecurring;
        private int sunsetOffset;
        private int sunriseOffset;
        private double maxStopWindSpeed;
        private double minStartWindSpeed;
        private double maxStartAmbientTemperature;
        private double minStopAmbientTemperature;
        private bool isRainSensorEnabled;
        private int rainTransitionDelay;

        public int Id { get => id; set => Set(ref id, value); }
        public bool IsEnabled { get => isEnabled; set => Set(ref isEnabled, value); }
        public string Name { get => name; set => Set(ref name, value); }
        public string Description { get => description; set => Set(ref description, value); }
        public DateTime StartDate { get => startDate; set => Set(ref startDate, value); }
        public DateTime EndDate { get => endDate; set => Set(ref endDate, value); }
        public bool IsRecurring { get => isRecurring; set => Set(ref isRecurring, value); }
        public int SunsetOffset { get => sunsetOffset; set => Set(ref sunsetOffset, value); }
        public int SunriseOffset { get => sunriseOffset; set => Set(ref sunriseOffset, value); }
        public double MaxStopWindSpeed { get => maxStopWindSpeed; set => Set(ref maxStopWindSpeed, value); }
        public double MinStartWindSpeed { get => minStartWindSpeed; set => Set(ref minStartWindSpeed, value); }
        public double MaxStartAmbientTemperature { get => maxStartAmbientTemperature; set => Set(ref maxStartAmbientTemperature, value); }
        public double MinStopAmbientTemperature { get => minStopAmbientTemperature; set => Set(ref minStopAmbientTemperature, value); }
        public bool IsRainSensorEnabled { get => isRainSensorEnabled; set => Set(ref isRainSensorEnabled, value); }
        public int RainTransitionDelay { get => rainTransitionDelay; set => Set(ref rainTransitionDelay, value); }

        /// <summary>
        /// MemberwiseClone copies every field here by value, and strings are immutable, so edits to
        /// the copy leave the original unchanged. The copy also starts with the original's
        /// PropertyChanged subscribers, because that delegate field is copied too.
        /// </summary>
        public DowntimeSchedule Copy()
        {
            return (DowntimeSchedule)MemberwiseClone();
        }

        /// <summary>
        /// A null other sorts before this schedule (result 1). Names compare by current culture
        /// ignoring case, so "Night" and "night" give 0, and a sort then gives no set order between
        /// them.
        /// </summary>
        public int CompareTo(DowntimeSchedule other)
        {
            return other == null ? 1 : string.Compare(Name, other.Name, StringComparison.CurrentCultureIgnoreCase);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as DowntimeSchedule);
        }
    }
}
