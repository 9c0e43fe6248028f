/*
 * Checks EntityTranslatorService with the park unit, report and report archive translators
 * registered, asking Translate for a target type and passing the source object. A park unit comes
 * out as the subclass that matches its device type, with its fields copied. A report goes to the
 * entity and back keeping every typed column in order; a null data list returns empty, and a
 * column made without a description gets a default one. A column of an unsupported value type is
 * refused with ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure.Services;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.EntityTranslators;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Xunit;

namespace Suite.Tests.Part010
{
    public class TranslatorTests
    {
        /// <summary>
        /// Every call returns a new service with the same three translators, so the tests share no
        /// registrations.
        /// </summary>
        private static IEntityTranslatorService Service()
        {
            IEntityTranslatorService service = new EntityTranslatorService();
            service.RegisterEntityTranslator(new ParkUnitTranslator());
            service.RegisterEntityTranslator(new ReportTranslator());
            service.RegisterEntityTranslator(new ReportArchiveTranslator());
            return service;
        }

        [Theory]
        [InlineData(ContractDeviceType.GridStation, typeof(GridStation), DeviceType.GRID)]
        [InlineData(ContractDeviceType.SubStation, typeof(SubStation), DeviceType.SUB)]
        public void ParkUnit_GetsTheClassOfItsDeviceType(ContractDeviceType device, Type expectedClass, DeviceType expectedDevice)
        {
            // The device value alone decides which ParkUnit subclass is built.
            ParkUnit unit = Service().Translate<ParkUnit>(new ContractParkUnit
            {
                Id = 7, Title = "T7", SerialNumber = "4411", UnitTypeTitle = "V90", Device = device
            });

            Assert.IsType(expectedClass, unit);
            Assert.Equal(expectedDevice, unit.Device);
            // UnitTypeTitle on the contract lands in UnitType on the entity.
            Assert.Equal(new object[] { 7, "T7", "4411", "V90" }, new object[] { unit.Id, unit.Title, unit.SerialNumber, unit.UnitType });
        }

        [Fact]
        public void Report_RoundTripsEveryColumnType_InOrder()
        {
            var service = Service();
            var when = new DateTime(2024, 3, 4);
            // There is one column for each supported value type: nullable int, nullable float,
            // DateTime and string, and the string column has no data list at all.
            var contract = new ContractReport
            {
                Id = 11,
                Columns = new List<ContractBaseReportColumn>
                {
                    new ContractReportColumn<int?> { Description = "Count", Format = "0", Headers = new List<string> { "n" }, Data = new List<int?> { 1, null } },
                    new ContractReportColumn<float?> { Description = "Power", Format = "0.0", Headers = new List<string> { "kW" }, Data = new List<float?> { 2.5f } },
                    new ContractReportColumn<DateTime> { Description = "Time", Format = "d", Headers = new List<string>(), Data = new List<DateTime> { when } },
                    new ContractReportColumn<string> { Description = "Unit", Format = "", Headers = new List<string> { "a", "b" }, Data = null },
                }
            };

            Report report = service.Translate<Report>(contract);
            // Translating back to the contract tests both directions at once, so a lossy step in
            // either one shows in the assertions below.
            ContractReport back = service.Translate<ContractReport>(report);

            Assert.Equal(11, back.Id);
            Assert.Equal(new[] { "Count", "Power", "Time", "Unit" }, back.Columns.Select(c => c.Description));
            // Null entries inside a column's data survive the round trip.
            Assert.Equal(new int?[] { 1, null }, ((ContractReportColumn<int?>)back.Columns[0]).Data);
            Assert.Equal(new float?[] { 2.5f }, ((ContractReportColumn<float?>)back.Columns[1]).Data);
            Assert.Equal(new[] { when }, ((ContractReportColumn<DateTime>)back.Columns[2]).Data);
            // A null data list comes back as an empty one, not as null.
            Assert.Empty(((ContractReportColumn<string>)back.Columns[3]).Data);
            Assert.Equal(new[] { "a", "b" }, back.Columns[3].Headers);
        }

        [Fact]
        public void Report_WithAColumnMadeWithoutDescription_TranslatesItsValues()
        {
            // This column is built without a description, so the translator must supply the "No
            // description" text.
            var column = new Report.ReportColumn<string>();
            column.AddData("T7");
            var report = new Report(3);
            report.AddColumn(column);

            ContractReport contract = Service().Translate<ContractReport>(report);

            Assert.Equal("No description", contract.Columns[0].Description);
            Assert.Equal(new[] { "T7" }, ((ContractReportColumn<string>)contract.Columns[0]).Data);
        }

        [Fact]
        public void Report_RejectsAnUnsupportedColumnType()
        {
            var contract = new ContractReport
            {
                Id = 1,
                Columns = new List<ContractBaseReportColumn> { new ContractReportColumn<double> { Headers = new List<string>(), Data = new List<double>() } }
            };

            // double is not among the supported column types, so translating to Report throws.
            Assert.Throws<ArgumentException>(() => Service().Translate<Report>(contract));
        }

        [Fact]
        public void ReportArchive_TranslatesBothWays()
        {
            var service = Service();

            ReportArchive archive = service.Translate<ReportArchive>(new ContractReportArchive { Id = 4, Title = "Q1" });
            // The constructor takes the id first and the title second.
            ContractReportArchive contract = service.Translate<ContractReportArchive>(new ReportArchive(6, "Q2"));

            Assert.Equal(new object[] { 4, "Q1" }, new object[] { archive.Id, archive.Title });
            Assert.Equal(new object[] { 6, "Q2" }, new object[] { contract.Id, contract.Title });
        }
    }
}
