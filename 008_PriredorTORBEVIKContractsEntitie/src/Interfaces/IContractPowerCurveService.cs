/*
 * Declares the WCF contract for power curve management. Curve templates are inserted, updated,
 * read and deleted. Curve archives are inserted, updated, listed with filters, read singly and
 * deleted. A curve can be generated by id, and the reads also cover wind sector groups, sectors,
 * norm curves and curve lists. Delete and generate calls carry the acting user's id alongside the
 * target id.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;
using Priredor.TORBEVIK.Contracts.Entities.PowerCurve;
using Priredor.TORBEVIK.Contracts.Entities.PowerCurve.Template;

namespace Priredor.TORBEVIK.Contracts.Interfaces
{
    [ServiceContract]
    public interface IContractPowerCurveService
    {
        [OperationContract]
        bool ContractPCMDeleteCurveArchive(int id, int userId);
        [OperationContract]
        bool ContractPCMDeleteCurveTemplate(int id,int userId);
        [OperationContract]
        bool ContractPCMGenerateCurve(int id, int userId);

        /// <summary>
        /// Insert and template update return a nullable int, so callers must handle a result that
        /// carries no id.
        /// </summary>
        [OperationContract]
        int? ContractPCMInsertCurveArchive(ContractPCMCurveArchiveInsert pcmCurveArchiveInsert);

        [OperationContract]
        int? ContractPCMInsertCurveTemplate(ContractPCMCurveTemplate pcmCurveTemplate);

        [OperationContract]
        int? ContractPCMUpdateCurveTemplate(ContractPCMCurveTemplate pcmCurveTemplate);
        [OperationContract]
        ContractPCMCurveTemplate ContractPCMSelectCurveArchiveTemplate(int id);

        /// <summary>
        /// Both id filters are nullable, so either can be left null while the time period still
        /// applies. ContractPCMTimePeriodTypes starts at 1, so a default value of 0 matches no
        /// named period.
        /// </summary>
        [OperationContract]
        ContractPCMCurveArchive[] ContractPCMGetCurveArchives(ContractPCMTimePeriodTypes filterTimePeriod, int? filterUserId, int? filterCurveTemplateId);

        [OperationContract]
        ContractPCMCurveArchive ContractPCMGetCurveArchive(int id);
        /// <summary>
        /// Templates and wind sector groups each have an operation that returns an array and
        /// another that returns a List. DataContractSerializer treats both shapes as the same
        /// collection contract.
        /// </summary>
        [OperationContract]
        ContractPCMCurveTemplate[] ContractPCMGetCurveTemplates();
        [OperationContract]
        ContractPCMWindSectorGroup[] ContractPCMGetWindSectorGroup();

        [OperationContract]
        bool ContractPCMCurveArchiveUpdate(ContractPCMCurveArchiveUpdate pcmCurveArchiveUpdate);
        [OperationContract]
        List<ContractPCMWindSectorGroup> ContractPCMSelectWindSectorGroup();

        [OperationContract]
        List<ContractPCMCurveTemplate> ContractPCMSelectCurveTemplate();

        /// <summary>
        /// The curves are selected by two integers, passed through as given.
        /// </summary>
        [OperationContract]
        List<ContractPCMCurve> ContractPCMSelectCurves(int id, int index);
        [OperationContract]
        List<ContractPCMSector> ContractPCMSelectSectors();

        [OperationContract]
        List<ContractPCMNormCurve> ContractPCMSelectNormCurves();
    }
}
