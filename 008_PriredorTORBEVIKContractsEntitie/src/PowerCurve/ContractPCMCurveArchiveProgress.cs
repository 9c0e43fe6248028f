/*
 * Progress report pairing an archive id and its integer progress with one curve id and that
 * curve's progress.
 */
using System;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    [DataContract]
    public class ContractPCMCurveArchiveProgress
    {
        [DataMember]
        public Int32 CurveArchiveId { get; set; }

        [DataMember]
        public Int32 CurveArchiveProgress { get; set; }

        [DataMember]
        public Int32 CurveId { get; set; }

        [DataMember]
        public Int32 CurveProgress { get; set; }
    }
}
