using System;
using System.Collections.Generic;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Xunit;

namespace Suite.Tests.Part011
{
    public class EntityTests
    {
        [Fact]
        public void InconsistencyPair_TellsMissingValuesApart()
        {
            Assert.False(new InconsistencyPair<int?>(null, null).Inconsistent);
            Assert.True(new InconsistencyPair<int?>(null, 5).Inconsistent);
            Assert.Equal("Not set (5)", new InconsistencyPair<int?>(null, 5).ToString());
            Assert.Equal("12.5 (Not set)", new InconsistencyPair<decimal?>(12.5m, null).ToString());
        }

        [Fact]
        public void Rows_WithoutParkUnitOrSectors()
        {
            var inconsistency = new PresentationInconsistency(new LAPInconsistency(null, new LAPSector(), new LAPSector()));
            var logs = new List<LAPConfigurationLog> { new LAPConfigurationLog(1, DateTime.Now, null, null, LAPSourceType.SCADA) };

            Assert.Equal(new object[] { -1, "?", "?" },
                new object[] { inconsistency.ParkUnitId, inconsistency.ParkUnitTitle, inconsistency.ParkUnitSerialNumber });
            Assert.Empty(LAPConfigurationLogFactory.Translate(logs));
        }
    }
}
