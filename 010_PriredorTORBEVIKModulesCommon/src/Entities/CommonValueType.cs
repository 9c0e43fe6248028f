/*
 * Numbering starts at 1, so Minimum is 2 and Maximum is 3, and zero is not a named value.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public enum CommonValueType
    {
        Average = 1,
        Minimum,
        Maximum
    }
}
