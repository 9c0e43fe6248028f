/*
 * Tracks one kind of usage as an in-memory record whose id is an MD5 of its five identifying
 * values, so equal inputs always get the same id. Update counts another occurrence. Discontinue
 * counts an end and sets End once the ends reach the occurrences. MarkAsStoredInDB records what a
 * store wrote, so the next store sends only the difference. Duration measures the seconds from the
 * last store to End, or to now.
 */
using LicenseManager.TORBEVIKClientUsage.Helpers;
using System;


namespace LicenseManager.TORBEVIKClientUsage.Model
{
    public class ClientUsage
    {
        public bool ExternalUser { get; set; }
        public int UserType { get; set; }
        public int UsageType { get; set; }
        public int DeviceType { get; set; }
        public string UsageTitle { get; set; }
        public DateTime Start { get; set; }
        public DateTime? End { get; set; }
        public long Occurrences { get; set; }
        /// <summary>
        /// Counted from LastStored, not Start, so each store reports only the seconds since the
        /// previous one; e.g. LastStored 10:00:00, no End and now 10:01:30 gives 90.
        /// </summary>
        public long Duration
        {
            get
            {
                TimeSpan duration;
                if (End.HasValue)
                {
                    duration = End.Value - LastStored.Value;
                }
                else
                {
                    duration = DateTime.UtcNow - LastStored.Value;
                }
                return (long)duration.TotalSeconds;
            }
        }
        public string TORBEVIKClientUsageId { get; set; }

        private DateTime? LastUpdated { get; set; }
        private int DiscontinueCount { get; set; }
        public bool IsStored;
        public long OccurrencesStored { get; set; }
        private DateTime? LastStored { get; set; }

        public ClientUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            ExternalUser = externalUser;
            UserType = userType;
            UsageType = usageType;
            DeviceType = deviceType;
            UsageTitle = usageTitle;
            Start = DateTime.UtcNow;
            End = null;
            IsStored = false;
            Occurrences = 1;
            DiscontinueCount = 0;

            // Joins the identifying fields with ';', writing the flag as 1 or 0; e.g. true, 2, 3,
            // 4, "Doc" gives "1;2;3;4;Doc". Start, counts and times are left out so that repeated
            // usages produce the same id.
            string input = String.Format("{0};{1};{2};{3};{4}",ExternalUser==true ? 1 : 0, UserType, UsageType, DeviceType, UsageTitle);

            TORBEVIKClientUsageId = HashGenerator.CreateMD5Hash(input);

            LastUpdated = DateTime.UtcNow;
            OccurrencesStored = 0;
            // Opens the first Duration window at creation, before anything has been stored.
            LastStored = DateTime.UtcNow;
        }

        public void Update()
        {
            Occurrences = Occurrences + 1;
            LastUpdated = DateTime.UtcNow;
            // Clearing End reopens an ended usage, and IsStored false makes the next store send
            // the record again.
            End = null;
            IsStored = false;
        }

        public void Discontinue()
        {
            DiscontinueCount = DiscontinueCount + 1;
            // End is set only when the number of ends reaches the number of starts; e.g. with
            // Occurrences 3, the first two calls only count and the third sets End.
            if (DiscontinueCount >= Occurrences)
            {
                End = DateTime.UtcNow;
            }

            LastUpdated = DateTime.UtcNow;
            IsStored = false;
        }

        /// <summary>
        /// Adds the delta just sent, so Occurrences minus OccurrencesStored is the count still
        /// unsent; lastStored starts the next Duration window.
        /// </summary>
        public void MarkAsStoredInDB(long occurrences, DateTime lastStored)
        {
            IsStored = true;
            OccurrencesStored = OccurrencesStored + occurrences;
            LastStored = lastStored;
        }

        public bool IsStoredInDB()
        {
            return this.IsStored;
        }
    }
}
