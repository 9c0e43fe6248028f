/*
 * Wraps an inconsistency entity in its presentation type by passing it whole to that type's
 * constructor.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Entities
{
    public class LAPInconistencyFactory
    {
        public static PresentationInconsistency Translate(LAPInconsistency item)
        {
            return new PresentationInconsistency(item);
        }
    }
}
