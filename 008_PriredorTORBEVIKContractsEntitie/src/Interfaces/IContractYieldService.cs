/*
 * Declares the WCF contract for yield management. Configurations, park-unit configurations,
 * seasons, sector groups and sectors are selected and inserted. Curve data, keyed by curve
 * archive, park unit, season and sector, is read, edited per point or in batches, and signed off.
 * Reports are listed and produced for a date range and a set of park units. Several selects take a
 * ContractOptionType filter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.Yield;

namespace Priredor.TORBEVIK.Contracts.Interfaces
{
    [ServiceContract]
    public interface IContractYieldService
    {
        [OperationContract]
        List<ContractYieldConfiguration> YieldSelectConfiguration(ContractOptionType option);

        /// <summary>
        /// Inserts return the new id as int?, except YieldInsertParkUnitConfiguration, which
        /// returns only a bool.
        /// </summary>
        [OperationContract]
        int? YieldInsertConfiguration(ContractYieldConfiguration yieldConfiguration);

        [OperationContract]
        List<ContractYieldParkUnitConfiguration> YieldSelectParkUnitConfiguration(ContractOptionType option);

        [OperationContract]
        bool YieldInsertParkUnitConfiguration(ContractYieldParkUnitConfiguration yieldParkUnitConfiguration);

        [OperationContract]
        List<ContractYieldSeason> YieldSelectSeasons(ContractOptionType option);

        [OperationContract]
        int? YieldInsertSeason(ContractYieldSeason yieldSeason);

        [OperationContract]
        bool YieldDeleteSeason(int id,int userId);

        [OperationContract]
        List<ContractYieldSectorGroup> YieldSelectSectorGroup();

        [OperationContract]
        int? YieldInsertSectorGroup(ContractYieldSectorGroup YieldSectorGroup);

        /// <summary>
        /// A sector is added to an existing group named by sectorGroupId, and the acting user's id
        /// travels with the call.
        /// </summary>
        [OperationContract]
        int? YieldInsertSector(int sectorGroupId,ContractYieldSector yieldSector,int userId);

        [OperationContract]
        ContractYieldPowerCurveResult YieldSelectCurves(ContractOptionType option, int index);

        [OperationContract]
        List<ContractYieldPowerCurvePoint> YieldSelectCurveData(ContractOptionType option, int curveArchiveId, int parkUnitId, int seasonId, int sectorId);

        [OperationContract]
        ContractYieldGenerelStatus YieldGeneralStatus();

        /// <summary>
        /// A point is addressed by the same four ids that YieldSelectCurveData takes, plus its
        /// WindBin. Either modified value may be passed as null.
        /// </summary>
        [OperationContract()]
        bool UpdateCurveData(int curveArchiveId, int parkUnitId, int seasonId, int sectorId, float WindBin, float? windSpeedModified, float? powerModified, int userId);

        [OperationContract]
        bool DeleteSectorFromGroup(int id, int userId);

        [OperationContract]
        bool DeleteSectorGroup(int id, int userId);


        [OperationContract]
        List<ContractReportArchive> YieldSelectReportArchive();

        /// <summary>
        /// fromDate and toDate bound the report, and parkUnitIds lists the units it covers.
        /// </summary>
        [OperationContract]
        ContractReport YieldSelectReport(int id, DateTime fromDate, DateTime toDate,List<int> parkUnitIds);

        /// <summary>
        /// The signOff flag lets one operation either set or clear sign-off for a single curve.
        /// </summary>
        [OperationContract]
        bool YieldCurveSignOff(int curveArchiveId, int parkUnitId, int seasonId, int sectorId, bool signOff, int userId);

        [OperationContract]
        bool YieldGenerateDPC();

        /// <summary>
        /// Sends many points in one call and returns a single bool for the whole list.
        /// </summary>
        [OperationContract]
        bool YieldUpdateCurvePoints(List<ContractYieldUpdateCurvePoint> yieldUpdateCurvePoints);

    }
}
