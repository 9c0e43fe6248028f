/*
 * A user scenario that holds only the ids of the park units it refers to, not the units
 * themselves. SessionIterator.GetSessionScenario sets its fields and appends each SParkUnitId in
 * document order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using NortaRex.SessionReader.Interfaces;

namespace NortaRex.SessionReader.Entities
{
    class Scenario : IScenario
    {
        private readonly List<int> parkUnits = new List<int>();

        public void AddUnit(int unitId)
        {
            parkUnits.Add(unitId);
        }

        public int ScenarioActive { get; set; }
        public int SScenarioId { get; set; }
        public string ScenarioName { get; set; }
        public ReadOnlyCollection<int> ParkUnits { get { return parkUnits.AsReadOnly(); } }
    }
}
