/*
 * Holds a named report profile with an optional owner, a public flag and a report type, on top of
 * BaseEntity.
 */
namespace Priredor.TORBEVIK.Contracts.Entities.Common
{
    #region Entity : ReportProfile

    public class ContractReportProfile : BaseEntity
    {
        #region Public Properties
        /// <summary>
        /// Nullable, so a profile can exist without an owner.
        /// </summary>
        public int? OwnerId { get; set; }
        public string Name { get; set; }
        public bool IsPublic { get; set; }
        public ContractReportType ReportType { get; set; }

        #endregion Public Properties
    }

    #endregion Entity : ReportProfile
}
