/*
 * Holds an archived report's Id and title. Both can be changed after construction.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Archived Report on the database server
    /// </summary>
    public class ReportArchive
    {
        public ReportArchive(int id, string title)
        {
            Id = id;
            Title = title;
        }

        public int Id { get; set; }

        public string Title { get; set; }
    }
}
