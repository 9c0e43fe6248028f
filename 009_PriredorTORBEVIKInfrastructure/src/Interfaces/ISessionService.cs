/*
 * Declares how modules reach the current session and the shell window. The shell contract covers
 * showing the main view, hiding layout regions, and raising message, error, input and modal
 * dialogs over WPF windows.
 */
using System.Windows;

namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    public interface ISessionService
    {
        IVOBSession Session { get; }
    }

    public interface IShellView
    {
        void ShowView();
        /// <summary>
        /// The region flags are write-only, so callers can set them but cannot read the current
        /// state back.
        /// </summary>
        bool HideNavigationRegion { set; }
        bool HideModuleModuleRegion { set; }
        bool HideTopRegion { set; }
        bool? ShowDialog(System.Exception ex, string header);
        bool? ShowModalWindow(Window window);
        bool? ShowDialog(System.String header, System.String text, MessageBoxImage image);
        bool? ShowDialog(System.Exception ex, string header, Window parent);
        bool? ShowDialog(string text, string header, Window parent, MessageBoxImage image);
        bool? ShowModalWindow(Window window, string title);
        InputDialogResult ShowInputDialog(Window parent, string title);
        bool? ShowModalDialog(Window parent, IVOBModalDialog control, string title);
        void ModulesReady();
    }
}
