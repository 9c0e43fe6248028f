using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry calculation data.
    /// </summary>
    [DataContract]
    public class ContractCalculationData
    {
        /// <summary>
        /// Gets or sets the manual edited count.
        /// </summary>
        /// <value>
        /// The manual edited count.
        /// </value>
        [DataMember]
        public int ManualEditedCount { get; set; }

        /// <summary>
        /// Gets or sets the initial count.
        /// </summary>
        /// <value>
        /// The initial count.
        /// </value>
        [DataMember]
        public int InitialCount { get; set; }

        /// <summary>
        /// Gets or sets the failure free count.
        /// </summary>
        /// <value>
        /// The failure free count.
        /// </value>
        [DataMember]
        public int FailureFreeCount { get; set; }

        /// <summary>
        /// Gets or sets the gen cut in count.
        /// </summary>
        /// <value>
        /// The gen cut in count.
        /// </value>
        [DataMember]
        public int GenCutInCount { get; set; }

        /// <summary>
        /// Gets or sets the valid metrological data count.
        /// </summary>
        /// <value>
        /// The count of valid Metrological data.
        /// </value>
        [DataMember]
        public int ValidMetrologicalDataCount { get; set; }

        /// <summary>
        /// Gets or sets the power regulation count.
        /// </summary>
        /// <value>
        /// The power regulation count.
        /// </value>
        [DataMember]
        public int PowerRegulationCount { get; set; }

        /// <summary>
        /// Gets or sets the no active power limit count.
        /// </summary>
        /// <value>
        /// The no active power limitcount.
        /// </value>
        [DataMember]
        public int NoActivePowerLimitCount { get; set; }

        /// <summary>
        /// Gets or sets the no rain count.
        /// </summary>
        /// <value>
        /// The no rain count.
        /// </value>
        [DataMember]
        public int NoRainCount { get; set; }

        /// <summary>
        /// Gets or sets the no ice count.
        /// </summary>
        /// <value>
        /// The ice free count.
        /// </value>
        [DataMember]
        public int NoIceCount { get; set; }

        /// <summary>
        /// Gets or sets the bin okay.
        /// </summary>
        /// <value>
        /// The bin okay.
        /// </value>
        [DataMember]
        public int BinOKCount { get; set; }
    }
}
