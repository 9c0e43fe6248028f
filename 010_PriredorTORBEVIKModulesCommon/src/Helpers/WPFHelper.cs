/*
 * Walks up the visual tree from an element, one parent per recursive call. It returns the first
 * ancestor that is a Window, or null when it reaches the root without finding one.
 */
using System.Windows;
using System.Windows.Media;

namespace Priredor.TORBEVIK.Modules.Common.Helpers
{
    public class WPFHelper
    {
        public static Window FindParentWindow(DependencyObject child)
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);

            if (parent == null)
            {
                return null;
            }

            Window window;

            if ((window = (parent as Window)) != null)
            {
                return window;
            }

            // Loop until the parent is found or until there's nothing left to search.
            return FindParentWindow(parent);
        }
    }
}
