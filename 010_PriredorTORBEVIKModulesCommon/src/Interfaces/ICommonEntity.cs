/*
 * An entity with an id from IId plus a title and a description, all read-only.
 */
using Priredor.TORBEVIK.Modules.Common.Entities;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface ICommonEntity : IId
    {
        string Title { get; }
        string Description { get; }
    }
}
