/*
 * Exposes users as a read-only collection, so callers cannot add or remove entries through it.
 */
using System.Collections.ObjectModel;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IUserList
    {
        ReadOnlyCollection<IUser> Users { get; }
    }
}
