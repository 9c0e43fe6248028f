/*
 * Exposes a read-only header value whose type the implementer chooses.
 */
namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public interface IHeaderInfoProvider<T>
    {
        T HeaderInfo { get; }
    }
}
