/*
 * Yield sector with integer start and end angles, unlike the decimal angles of ContractPCMSector.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Yield
{
    [DataContract]
    public class ContractYieldSector
    {
        [DataMember]
        public Int32 Id { get; set; }

        [DataMember]
        public Int32 StartAngle { get; set; }

        [DataMember]
        public Int32 EndAngle { get; set; }
    }
}
