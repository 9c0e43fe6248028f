/*
 * Pairs an enum value, held as a string, with the text shown to the user and a flag that hides the
 * entry from display.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Converters
{
    public class EnumDisplayEntry
    {
        public string EnumValue { get; set; }

        /// <summary>
        /// Value showing the user
        /// </summary>
        public string DisplayString { get; set; }

        /// <summary>
        /// true if seted is not to be show
        /// </summary>
        public bool ExcludeFromDisplay { get; set; }

    }//class
}//ns
