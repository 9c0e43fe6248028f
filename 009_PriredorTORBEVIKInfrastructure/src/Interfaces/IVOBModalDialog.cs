/*
 * Contract for content shown modally: it supplies its WPF view and reports closing through
 * OnDialogClosed.
 */
using System.Windows.Controls;

namespace Priredor.TORBEVIK.Infrastructure.Interfaces
{
    public interface IVOBModalDialog
    {
        event System.EventHandler<TORBEVIKModalDialogEventArgs> OnDialogClosed;
        UserControl View { get; }
        void ViewActivated();
    }
}
