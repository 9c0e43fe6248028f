/*
 * A named park that collects its units in insertion order. SessionIterator.GetSessionPark creates
 * it from the ParkName attribute and then appends one unit per child element through AddUnit.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class Park : IPark
    {
        public Park(string parkName)
        {
            ParkName = parkName;
        }

        public void AddUnit(IParkUnit unit)
        {
            parkUnits.Add(unit);
        }

        public string ParkName { get; private set; }
        /// <summary>
        /// Returns a read-only wrapper over the live list, so units added later also show through
        /// it.
        /// </summary>
        public ReadOnlyCollection<IParkUnit> ParkUnits { get { return parkUnits.AsReadOnly(); } }

        private readonly List<IParkUnit> parkUnits = new List<IParkUnit>();
    }
}
