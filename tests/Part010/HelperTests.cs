/*
 * Checks the wind sector span arithmetic and ParkUnitHelper's text made of title and serial
 * number.
 */
using System.Linq;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Helpers;
using Xunit;

namespace Suite.Tests.Part010
{
    public class HelperTests
    {
        [Fact]
        public void CalculateSectorSpans_SplitsTheCircle_AddsTheRemainderToTheLastSpan_AndWrapsPastNorth()
        {
            // 360 / 7 is 51 remainder 3, so the spans are 51 wide and the last one runs from 306
            // to 360, taking the 3 left over.
            var seven = WindSectorHelper.CalculateSectorSpans(0, 7);
            // Starting at 90 with spans 90 wide, the fourth span wraps past 360 and runs from 0 to
            // 90.
            var fromEast = WindSectorHelper.CalculateSectorSpans(90, 4);

            Assert.Equal(7, seven.Count);
            Assert.Equal(new[] { 0, 51 }, new[] { seven[0].From, seven[0].To });
            Assert.Equal(new[] { 306, 360 }, new[] { seven[6].From, seven[6].To });
            Assert.Equal(new[] { 90, 180, 180, 270, 270, 360, 0, 90 }, fromEast.SelectMany(s => new[] { s.From, s.To }));
        }

        [Fact]
        public void TitleSerialNumber_ShowsTitleAndSerial_OrNA()
        {
            Assert.Equal("T7 (4411)", ParkUnitHelper.TitleSerialNumber(new Turbine(7, "T7", "4411", "V90")));
            // A null unit gives N/A rather than an exception.
            Assert.Equal("N/A", ParkUnitHelper.TitleSerialNumber(null));
        }
    }
}
