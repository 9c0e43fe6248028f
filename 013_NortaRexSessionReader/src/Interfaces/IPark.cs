/*
 * Read-only view of a park: its name and its units in file order.
 */
using System.Collections.ObjectModel;

namespace NortaRex.SessionReader.Interfaces
{
    public interface IPark
    {
        string ParkName { get; }
        ReadOnlyCollection<IParkUnit> ParkUnits { get; }
    }
}
