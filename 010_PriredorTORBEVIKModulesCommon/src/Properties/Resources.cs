/*
 * The dialog icons, taken from the system's own icons.
 */
using System.Drawing;

namespace Priredor.TORBEVIK.Modules.Common.Properties
{
    /// <summary>
    /// Exposes four standard system icons as bitmaps; each property read calls ToBitmap again, so
    /// repeated reads return separate Bitmap objects rather than one cached image.
    /// </summary>
    public static class Resources
    {
        public static Bitmap Question
        {
            get { return SystemIcons.Question.ToBitmap(); }
        }

        public static Bitmap Information
        {
            get { return SystemIcons.Information.ToBitmap(); }
        }

        public static Bitmap Error
        {
            get { return SystemIcons.Error.ToBitmap(); }
        }

        public static Bitmap Warning
        {
            get { return SystemIcons.Warning.ToBitmap(); }
        }
    }
}
