/*
 * Holds the display row for one configured sector of a configuration log, as built by
 * LAPConfigurationLogFactory. It keeps the sector and the log's context and exposes flat
 * properties for binding. A missing user or park unit becomes placeholder text, and numeric sector
 * values are turned into short strings.
 */
using System;

using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    /// <summary>
    /// Presentation ConfigurationLog
    /// </summary>
    public class PresentationConfigurationLog
    {
        public PresentationConfigurationLog(LAPSector lapSector, DateTime timeStamp, IParkUnit parkUnit, IUser user, LAPSourceType sourceType)
        {
            LAPSector = lapSector;
            TimeStamp = timeStamp;
            ParkUnit = parkUnit;
            User = user;
            Source = sourceType;
        }

        public LAPSector LAPSector { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public IParkUnit ParkUnit { get; private set; }
        public IUser User { get; private set; }
        public LAPSourceType Source { get; private set; }

        /// <summary>
        /// Gives an empty string instead of reading Initials when the log has no user.
        /// </summary>
        public string Initials
        {
            get
            {
                return User == null ? "" : User.Initials;
            }
        }
        /// <summary>
        /// The park unit properties never read through a null ParkUnit: the id falls back to
        /// TORBEVIKConsts.InvalidId, and the title and serial number fall back to "?".
        /// </summary>
        public int Park_Unit_Id
        {
            get
            {
                return ParkUnit == null ? TORBEVIKConsts.InvalidId : ParkUnit.Id;
            }
        }
        public string ParkUnitTitle
        {
            get
            {
                return ParkUnit == null ? "?" : ParkUnit.Title;
            }
        }
        public string ParkUnitSerialNumber
        {
            get
            {
                return ParkUnit == null ? "?" : ParkUnit.SerialNumber;
            }
        }

        /// <summary>
        /// Unlike the user and park unit properties, the sector properties read LAPSector without a
        /// null check, so it must be set.
        /// </summary>
        public int SectorId
        {
            get
            {
                return LAPSector.SectorId;
            }
        }
        /// <summary>
        /// Format "0.###" keeps at most three decimals and drops trailing zeros: 30 gives "30",
        /// 12.5 gives "12.5" and 1.23456 gives "1.235". The decimal separator follows the current
        /// culture.
        /// </summary>
        public string StartAngle
        {
            get
            {
                return LAPSector.StartAngle.ToString("0.###");
            }
        }
        public string EndAngle
        {
            get
            {
                return LAPSector.EndAngle.ToString("0.###");
            }
        }
        public string Hysteresis
        {
            get
            {
                return LAPSector.Hysteresis.ToString("0.###");
            }
        }

        public int PartialLoadMode
        {
            get
            {
                return LAPSector.PartialLoadMode;
            }
        }
        public int FullLoadLowWindMode
        {
            get
            {
                return LAPSector.FullLoadLowWindMode;
            }
        }
        public int FullLoadHighWindMode
        {
            get
            {
                return LAPSector.FullLoadHighWindMode;
            }
        }
        /// <summary>
        /// Uses the same "0.###" formatting as the angles and hysteresis, while the mode properties
        /// stay integers.
        /// </summary>
        public string FullLoadWindThreshold
        {
            get
            {
                return LAPSector.FullLoadWindThreshold.ToString("0.###");
            }
        }
        public int SectorNumber
        {
            get
            {
                return LAPSector.SectorNumber;
            }
        }
    }
}
