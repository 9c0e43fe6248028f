/*
 * Holds shared constants, such as -1 for an Id that is not valid.
 */
namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    public class TORBEVIKConsts
    {
        public static readonly int InvalidId = -1;
    }
}
