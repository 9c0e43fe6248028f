/*
 * Declares a public class with no members beyond an empty parameterless constructor.
 */
namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    public class ThreadHandler
    {
        public ThreadHandler()
        {
        }
    }
}
