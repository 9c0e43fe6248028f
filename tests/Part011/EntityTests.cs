/*
 * Checks InconsistencyPair and PresentationInconsistency directly: two nulls count as consistent
 * while null against 5 does not, a pair prints as "first (second)" with "Not set" for null, and a
 * row without a park unit shows -1 and question marks.
 */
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
        public void InconsistencyRow_WithoutParkUnit()
        {
            var inconsistency = new PresentationInconsistency(new LAPInconsistency(null, new LAPSector(), new LAPSector()));

            Assert.Equal(new object[] { -1, "?", "?" },
                new object[] { inconsistency.ParkUnitId, inconsistency.ParkUnitTitle, inconsistency.ParkUnitSerialNumber });
        }
    }
}
