using System;
using System.Collections.Generic;
using System.Linq;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Modules.Common.Business.Services;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Suite.Stubs.DataProvider;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part010
{
    /// <summary>
    /// Seeds two users, three park units, two report profiles and one module access entry. User 3
    /// belongs to both profiles, and profile 20 covers units 7 and 8.
    /// </summary>
    public sealed class CommonServiceFixture : IDisposable
    {
        public CommonServiceFixture()
        {
            var data = new DataProviderData();
            data.Users.Add(new ContractUser { Id = 3, Initials = "JS", FirstName = "Jan", SurName = "Smit", Organisation = "Ops", EmailAddress = "js@example.org" });
            data.Users.Add(new ContractUser { Id = 4, Initials = "AB", FirstName = "Anna", SurName = "Berg" });
            data.ParkUnits.Add(new ContractTurbine { Id = 7, Title = "WTG 07", SerialNumber = "4407", UnitTypeTitle = "V90" });
            data.ParkUnits.Add(new ContractMeteorologicalStation { Id = 8, Title = "MET 08", SerialNumber = "M8" });
            data.ParkUnits.Add(new ContractTurbine { Id = 9, Title = "WTG 09", SerialNumber = "4409" });
            data.ReportProfiles.Add(new ReportProfileEntry
            {
                Profile = new ContractReportProfile { Id = 20, Title = "Daily", Description = "Every day" },
                UserIds = { 3 },
                ParkUnitIds = { 7, 8 }
            });
            data.ReportProfiles.Add(new ReportProfileEntry
            {
                Profile = new ContractReportProfile { Id = 21, Title = "Monthly" },
                UserIds = { 3, 4 },
                ParkUnitIds = { 9 }
            });
            data.ModuleAccess.Add(new ModuleAccessEntry { ModuleId = 5, UserIds = { 3 } });
            StandIn = new DataProviderStandIn(data);
        }

        public DataProviderStandIn StandIn { get; private set; }

        public void Dispose()
        {
            StandIn.Dispose();
        }
    }

    [Collection(DataProviderStandIn.Collection)]
    public class CommonServiceTests : IClassFixture<CommonServiceFixture>
    {
        private readonly CommonService service = new CommonService();
        private const string Address = DataProviderStandIn.Address;

        public CommonServiceTests(CommonServiceFixture fixture)
        {
            StartupArgs.DbVersion = "3.20.0";
        }

        [Fact]
        public void IsAlive_AnswersTrue()
        {
            Assert.True(service.IsAlive(Address));
        }

        [Fact]
        public void GetUsers_GivesTheServersUsers()
        {
            List<User> users = service.GetUsers(Address);

            // User 4 has no organisation or e-mail, and string.Join writes null as empty, hence
            // the two trailing spaces.
            Assert.Equal(new[] { "3 JS Jan Smit Ops js@example.org", "4 AB Anna Berg  " },
                users.Select(u => string.Join(" ", u.Id, u.Initials, u.FirstName, u.SurName, u.Organisation, u.EmailAddress)));
        }

        [Fact]
        public void GetParkUnits_GivesAllUnits_OrThoseOfAUsersReportProfile()
        {
            List<ParkUnit> all = service.GetParkUnits(Address);
            // User 3 with profile 20 selects units 7 and 8 only.
            List<ParkUnit> daily = service.GetParkUnits(Address, 3, 20);

            // Device comes out as WTG for turbines and MET for the station, and a missing
            // UnitTypeTitle shows as empty.
            Assert.Equal(new[] { "7 WTG 07 4407 V90 WTG", "8 MET 08 M8  MET", "9 WTG 09 4409  WTG" },
                all.Select(u => string.Join(" ", u.Id, u.Title, u.SerialNumber, u.UnitType, u.Device)));
            // The filtered units come back as Turbine and MeteorologicalStation subtypes, in that
            // order.
            Assert.Equal(new[] { typeof(Turbine), typeof(MeteorologicalStation) }, daily.Select(u => u.GetType()));
        }

        [Fact]
        public void GetReportProfiles_GivesTheUsersProfiles()
        {
            // User 3 is on both profiles, so both come back; profile 21 has no description,
            // leaving a trailing space.
            Assert.Equal(new[] { "20 Daily Every day", "21 Monthly " },
                service.GetReportProfiles(Address, 3).Select(p => string.Join(" ", p.Id, p.Title, p.Description)));
        }

        [Fact]
        public void HasModuleAccess_IsTheServersAnswer()
        {
            // Module 5 lists user 3 in the seeded access entry.
            Assert.True(service.HasModuleAccess(Address, 5, 3));
        }
    }
}
