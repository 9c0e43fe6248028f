/*
 * Declares the WCF contract for load-and-power monitoring reads. It returns a general status, the
 * notification users, the inconsistencies, and a configuration log. Only the log query takes an
 * argument, a ContractOptionType filter.
 */
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Entities.Common;
using Priredor.TORBEVIK.Contracts.Entities.LoadAndPower;

namespace Priredor.TORBEVIK.Contracts.Interfaces
{
    #region Service Interface : IContractLoadAndPowerService

    [ServiceContract]
    public interface IContractLoadAndPowerService
    {
        [OperationContract]
        ContractLaPMGenerelStatus GetLaPMGenerelStatus();

        [OperationContract]
        ContractLaPMNotificationUser[] GetLaPMNotificationUserList();

        [OperationContract]
        ContractLaPMInconsistency[] GetLaPMInconsistencyList();

        [OperationContract]
        ContractLaPMConfigurationLog[] GetLaPMConfigurationLogList(ContractOptionType option);
    }

    #endregion Service Interface : IContractLoadAndPowerService
}
