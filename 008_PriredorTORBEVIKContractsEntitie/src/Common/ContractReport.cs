using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry the report data.
    /// </summary>
    [DataContract]
    public class ContractReport
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public List<ContractBaseReportColumn> Columns { get; set; }
    }

    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry generic report column.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ContractReportColumn<int?>))]
    [KnownType(typeof(ContractReportColumn<float?>))]
    [KnownType(typeof(ContractReportColumn<DateTime>))]
    [KnownType(typeof(ContractReportColumn<string>))]
    public abstract class ContractBaseReportColumn
    {
        [DataMember]
        public List<string> Headers { get; set; }
        
        [DataMember]
        public string Description { get; set; }
        
        [DataMember]
        public string Format { get; set; }
    }

    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry a generic report column with data.
    /// </summary>
    [DataContract]
    public class ContractReportColumn<T> : ContractBaseReportColumn
    {
        [DataMember]
        public List<T> Data { get; set; }
    }

    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry a report archive data.
    /// </summary>
    [DataContract]
    public class ContractReportArchive
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Title { get; set; }
    }

    /// <summary>
    /// The serialisation contract between the WCF server and it's clients that carry a report profile data.
    /// </summary>
    [DataContract]
    public class ContractReportProfile
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public string Title { get; set; }
        
        [DataMember]
        public string Description { get; set; }
    }
}
