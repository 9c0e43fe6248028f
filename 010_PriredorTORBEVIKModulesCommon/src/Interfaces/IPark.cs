/*
 * Read-only view of a park: id, title, country and a read-only collection of its units, so units
 * cannot be added through it.
 */
using System.Collections.ObjectModel;
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IPark
    {
        int Id { get; }
        string Title { get; }
        string Country { get; }
        ReadOnlyCollection<IParkUnit> ParkUnits { get; }
    }
}
