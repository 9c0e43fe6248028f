/*
 * Models a park unit sent over WCF, with one subclass per device kind. The KnownType list lets
 * DataContractSerializer send and receive a subclass wherever a ContractParkUnit member is
 * declared. Each subclass constructor stamps the matching Device value.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the park unit data.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ContractTurbine))]
    [KnownType(typeof(ContractSubStation))]
    [KnownType(typeof(ContractMeteorologicalStation))]
    [KnownType(typeof(ContractGridStation))]
    public class ContractParkUnit
    {
        [DataMember] public int Id { get; set; }

        [DataMember] public string Title { get; set; }

        [DataMember] public string SerialNumber { get; set; }

        [DataMember] public int UnitTypeId { get; set; }

        [DataMember] public string UnitTypeTitle { get; set; }

        /// <summary>
        /// Deserialisation does not run the constructors, so this value comes from the message. A
        /// plain ContractParkUnit keeps the default Turbine, which is 0.
        /// </summary>
        [DataMember] public ContractDeviceType Device { get; set; }
    }

    [DataContract]
    public class ContractTurbine : ContractParkUnit
    {
        public ContractTurbine()
        {
            Device = ContractDeviceType.Turbine;
        }
    }

    [DataContract]
    public class ContractMeteorologicalStation : ContractParkUnit
    {
        public ContractMeteorologicalStation()
        {
            Device = ContractDeviceType.MetrologicalStation;
        }
    }

    [DataContract]
    public class ContractGridStation : ContractParkUnit
    {
        public ContractGridStation()
        {
            Device = ContractDeviceType.GridStation;
        }
    }

    [DataContract]
    public class ContractSubStation : ContractParkUnit
    {
        public ContractSubStation()
        {
            Device = ContractDeviceType.SubStation;
        }
    }
}
