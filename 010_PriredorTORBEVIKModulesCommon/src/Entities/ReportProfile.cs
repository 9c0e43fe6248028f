/*
 * Holds a report profile. Its Id and Title are fixed at construction, while its Description can
 * still be changed.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class ReportProfile : IReportProfile
    {
        public ReportProfile(int id, string title, string description)
        {
            Id = id;
            Title = title;
            Description = description;
        }

        public int Id { get; private set; }

        public string Title { get; private set; }

        public string Description { get; set; }
    }
}
