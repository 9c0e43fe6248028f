/*
 * Report profile contract: an id through IId plus a read-only title and description.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IReportProfile : IId
    {
        string Title { get; }
        string Description { get; }
    }
}
