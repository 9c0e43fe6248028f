/*
 * Command whose enabled state callers can ask to be re-queried.
 */
using System.Windows.Input;

namespace Priredor.NortaRex.Client.Common.MVVM
{
    public interface IRelayCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
