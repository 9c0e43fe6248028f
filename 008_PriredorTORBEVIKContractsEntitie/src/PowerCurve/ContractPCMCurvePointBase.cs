/*
 * Base for curve points, holding the wind speed that every point kind shares.
 */
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.PowerCurve
{
    /// <summary>
    /// Lists the three point subclasses so they can travel in lists typed as this base.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ContractPCMPowerCurvePoint))]
    [KnownType(typeof(ContractPCMWindCurvePoint))]
    [KnownType(typeof(ContractPCMScatterCurvePoint))]
    public class ContractPCMCurvePointBase
    {
        [DataMember]
        public float WindSpeed { get; set; }
    }
}
