/*
 * Records one load and power configuration event: who made it, when, for which park unit and from
 * which source, plus the sectors it configured. The identity fields are fixed at construction,
 * while sectors are appended afterwards through the two add methods and exposed read-only.
 */
using System;
using System.Collections.Generic;

using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;



namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    /// <summary>
    /// Load and power configuration log
    /// </summary>
    public class LAPConfigurationLog
    {
        /// <summary>
        /// Starts empty in the constructor and only grows; the order of addition is kept and
        /// duplicates are not filtered out.
        /// </summary>
        private List<LAPSector> sectors;
        public LAPConfigurationLog(int id, DateTime timeStamp, IUser user, IParkUnit parkUnit, LAPSourceType sourceType)
        {
            Id = id;
            TimeStamp = timeStamp;
            User = user;
            ParkUnit = parkUnit;
            Source = sourceType;
            this.sectors = new List<LAPSector>();
        }

        public void AddSector(LAPSector sector)
        {
            this.sectors.Add(sector);
        }

        /// <summary>
        /// Appends in the given list order; a null list makes AddRange throw.
        /// </summary>
        public void AddSectors(List<LAPSector> sectors)
        {
            this.sectors.AddRange(sectors);
        }

        public int Id { get; private set; }
        public DateTime TimeStamp { get; private set; }
        public IParkUnit ParkUnit { get; private set; }
        public IUser User { get; private set; }
        public LAPSourceType Source { get; private set; }

        /// <summary>
        /// Wraps the live list, so sectors added later show through, but callers cannot add or
        /// remove through it.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<LAPSector> Sectors
        {
            get
            {
                return this.sectors.AsReadOnly();
            }
        }

    }



}
