/*
 * Runs LoadAndPowerService against a data provider that the fixture fills and starts once for the
 * whole class, then turns the results into rows with the presentation factories. The fixture
 * shares one park unit and one user across a general status, a notification user, a turbine and
 * SCADA inconsistency pair, and three configuration logs. The tests only read this data, so they
 * can share it. The collection attribute stops them from running in parallel with other tests that
 * use the same provider address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.LoadAndPower.Business.Services;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;
using Suite.Stubs.DataProvider;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part011
{
    public sealed class LoadAndPowerFixture : IDisposable
    {
        /// <summary>
        /// No assertion reads these times; they only give the logs distinct timestamps.
        /// </summary>
        public static readonly DateTime Earlier = new DateTime(2026, 3, 1, 8, 0, 0);
        public static readonly DateTime Later = new DateTime(2026, 4, 1, 8, 0, 0);

        public LoadAndPowerFixture()
        {
            var user = new ContractUser { Id = 3, Initials = "JS", FirstName = "Jan", SurName = "Smit" };
            var unit = new ContractTurbine { Id = 7, Title = "WTG 07", SerialNumber = "4407" };
            var data = new DataProviderData
            {
                GenerelStatus = new ContractLaPMGenerelStatus
                {
                    TurbinesTotal = 10, TurbinesConfigured = 7, TurbinesNotConfigured = 3,
                    MonitoringStatus = ContractLaPMMonitoringStatusType.Running,
                    NotificationStatus = ContractLaPMNotificationStatusType.NotConfigured
                }
            };
            // The channel flags differ from one another so that the test can tell SMS, email and
            // QSL apart.
            data.NotificationUsers.Add(new ContractLaPMNotificationUser { User = user, SMSUsed = true, EmailUsed = false, QSLUsed = true });
            // The turbine and SCADA sectors differ only in end angle (90 against 95) and high-wind
            // mode (3 against 4), the two fields the inconsistency test expects to be flagged.
            data.Inconsistencies.Add(new ContractLaPMInconsistency
            {
                ParkUnit = unit,
                LaPMTurbineSector = Sector(1, 90m, 3),
                LaPMSCADASector = Sector(1, 95m, 4)
            });
            // Log 1 holds sectors 1 and 2, log 2 holds one sector and log 3 comes from SCADA,
            // giving four sector rows in all.
            data.ConfigurationLogs.Add(Log(1, Earlier, unit, user, ContractSourceType.Turbine, 1, 2));
            data.ConfigurationLogs.Add(Log(2, Later, unit, user, ContractSourceType.Turbine, 1));
            data.ConfigurationLogs.Add(Log(3, Earlier, unit, user, ContractSourceType.SCADA, 1));
            // The provider is created once per test class here and stopped in Dispose.
            StandIn = new DataProviderStandIn(data);
        }

        public DataProviderStandIn StandIn { get; private set; }

        public void Dispose()
        {
            StandIn.Dispose();
        }

        private static ContractLaPMSector Sector(int number, decimal endAngle, int highWindMode)
        {
            // SectorId is 100 plus the number, so sector 1 gets 101; every sector shares a
            // low-wind mode of 2 and a threshold of 12.5.
            return new ContractLaPMSector
            {
                SectorId = 100 + number, SectorNumber = number, StartAngle = 0m, EndAngle = endAngle, Hysteresis = 2.5m,
                PartialLoadMode = 1, FullLoadLowWindMode = 2, FullLoadHighWindMode = highWindMode, FullLoadWindThreshold = 12.5m
            };
        }

        private static ContractLaPMConfigurationLog Log(int id, DateTime time, ContractParkUnit unit, ContractUser user, ContractSourceType source, params int[] sectors)
        {
            return new ContractLaPMConfigurationLog
            {
                Id = id, TimeStamp = time, ParkUnit = unit, User = user, Source = source,
                LaPMSectors = sectors.Select(n => Sector(n, 90m, 3)).ToList()
            };
        }
    }

    [Collection(DataProviderStandIn.Collection)]
    public class LoadAndPowerServiceTests : IClassFixture<LoadAndPowerFixture>
    {
        private readonly LoadAndPowerService service = new LoadAndPowerService();
        private const string Address = DataProviderStandIn.Address;

        public LoadAndPowerServiceTests(LoadAndPowerFixture fixture)
        {
            // xUnit builds a new instance for each test, so this value is set before every service
            // call.
            StartupArgs.DbVersion = "3.20.0";
        }

        [Fact]
        public void GetGenerelStatus_GivesTheStatusTexts()
        {
            // NotConfigured becomes the spaced text "Not configured".
            PresentationLAPGenerelStatus status = LAPGenerelStatusFactory.Translate(service.GetGenerelStatus(Address));

            Assert.Equal(new object[] { 10, 7, 3, "Running", "Not configured" },
                new object[] { status.TurbinesTotal, status.TurbinesConfigured, status.TurbinesNotConfigured, status.MonitoringStatusText, status.NotificationStatusText });
        }

        [Fact]
        public void GetNotificationUserList_GivesUsersAndChannels()
        {
            LAPNotificationUser user = Assert.Single(service.GetNotificationUserList(Address));

            Assert.Equal(new object[] { 3, "JS", true, false, true },
                new object[] { user.User.Id, user.User.Initials, user.SMSUsed, user.EmailUsed, user.QSLUsed });
        }

        [Fact]
        public void GetInconsistencyList_PairsTurbineAndScadaValues()
        {
            PresentationInconsistency row = LAPInconistencyFactory.Translate(Assert.Single(service.GetInconsistencyList(Address)));

            Assert.Equal(new object[] { 7, "WTG 07", "4407" }, new object[] { row.ParkUnitId, row.ParkUnitTitle, row.ParkUnitSerialNumber });
            Assert.True(row.EndAngle.Inconsistent);
            // The turbine value is printed first and the SCADA value follows in brackets, so 90
            // and 95 give "90 (95)".
            Assert.Equal("90 (95)", row.EndAngle.ToString());
            Assert.True(row.FullLoadHighWindMode.Inconsistent);
            Assert.Equal("3 (4)", row.FullLoadHighWindMode.ToString());
            Assert.False(row.FullLoadLowWindMode.Inconsistent);
            Assert.False(row.FullLoadWindThreshold.Inconsistent);
        }

        [Fact]
        public void GetConfigurationLogList_GivesOneRowPerSectorOfTheLogs()
        {
            List<LAPConfigurationLog> logs = service.GetConfigurationLogList(Address, OptionTypes.All);
            List<PresentationConfigurationLog> presentation = LAPConfigurationLogFactory.Translate(logs);

            // Each row's log is found by the sector object the row carries, so the row must keep
            // the very LAPSector instance from its log. Rows follow the order of the logs and,
            // within log 1, the order of its sectors.
            Assert.Equal(new[] { "1 Turbine 1", "1 Turbine 2", "2 Turbine 1", "3 SCADA 1" }, presentation.Select(r => string.Join(" ", logs.Single(l => l.Sectors.Contains(r.LAPSector)).Id, r.Source, r.SectorNumber)));
            // Every row repeats the shared unit, the user's initials and the threshold 12.5 as
            // text.
            Assert.All(presentation, r => Assert.Equal(new object[] { 7, "WTG 07", "JS", "12.5" },
                new object[] { r.Park_Unit_Id, r.ParkUnitTitle, r.Initials, r.FullLoadWindThreshold }));
        }
    }
}
