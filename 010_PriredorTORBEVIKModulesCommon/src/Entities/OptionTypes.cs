/*
 * The numbers are explicit and do not follow declaration order: Latest is 2 and Historic is 3.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public enum OptionTypes
    {
        All = 1,
        Historic = 3,
        Latest = 2
    }
}
