/*
 * A single read-only integer id shared by entity interfaces such as IParkUnit and IReportProfile.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public interface IId
    {
        int Id { get; }
    }
}
