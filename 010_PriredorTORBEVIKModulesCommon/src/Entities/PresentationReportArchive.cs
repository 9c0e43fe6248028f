/*
 * Holds presentation data for an archived report. The Id and title are copied from a ReportArchive
 * when it is built, so later changes to that archive are not reflected here.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Archived Report on the database server
    /// </summary>
    public class PresentationReportArchive
    {
        public PresentationReportArchive(ReportArchive reportArchive)
        {
            Id = reportArchive.Id;
            Title = reportArchive.Title;
        }

        public int Id { get; set; }

        public string Title { get; set; }
    }
}
