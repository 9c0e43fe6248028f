/*
 * Read-only view of a user scenario, which lists its park units by SParkUnitId rather than as
 * objects.
 */
using System.Collections.ObjectModel;

namespace NortaRex.SessionReader.Interfaces
{
    public interface IScenario
    {
        int ScenarioActive { get; }
        int SScenarioId { get; }
        string ScenarioName { get; }
        ReadOnlyCollection<int> ParkUnits { get; }
    }
}
