/*
 * Abstract base for exchanged curves, holding index, archive, park unit, sector, curve type and a
 * list of points.
 */
using System.Runtime.Serialization;
using System;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// KnownType lets DataContractSerializer accept the four subclasses where this base is
    /// declared; a new subclass needs an entry here.
    /// </summary>
    [DataContract]
    [KnownType(typeof (ContractPCMScatterCurve))]
    [KnownType(typeof (ContractPCMWindCurve))]
    [KnownType(typeof (ContractPCMPowerCurve))]
    [KnownType(typeof (ContractPCMReferenceCurve))]
    public abstract class ContractPCMCurve 
    {
        [DataMember]
        public Int32 Index { get; set; }

        [DataMember]
        public Int32 CurveArchiveId { get; set; }

        [DataMember]
        public Int32 ParkUnitId { get; set; }

        /// <summary>
        /// Each subclass constructor presets this. It is also a DataMember because deserialization
        /// does not run those constructors.
        /// </summary>
        [DataMember]
        public ContractCurveType CurveType { get; set; }

        [DataMember]
        public System.Collections.Generic.List<ContractPCMCurvePointBase> CurvePointList { get; set; }

        [DataMember]
        public Int32 SectorId { get; set; }
    }
}
