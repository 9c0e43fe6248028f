using System.Collections.Generic;
using System.Collections.ObjectModel;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Holds a park with its Id, title, country and units. The units are exposed only through a
    /// read-only view.
    /// </summary>
    public class Park : IPark
    {
        private List<IParkUnit> parkUnits = new List<IParkUnit>();

        public Park(int id, string title, string country, List<IParkUnit> parkUnits)
        {
            Id = id;
            Title = title;
            Country = country;
            // The caller's list replaces the initial empty list, so the two are the same list.
            // Changes the caller makes later show up in ParkUnits.
            this.parkUnits = parkUnits;
        }

        public int Id { get; private set; }

        public string Title { get; private set; }

        public string Country { get; private set; }

        public ReadOnlyCollection<IParkUnit> ParkUnits
        {
            // AsReadOnly wraps the list without copying it. Each read returns a new wrapper over
            // the same items.
            get { return parkUnits.AsReadOnly(); }
        }
    }
}
