/*
 * Closable view model contract exposing one settable splash message.
 */
using Priredor.NortaRex.Client.Common.MVVM;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    public interface ISplashViewModel : IBaseViewModelInterface, IRequestClose
    {
        string SplashMessage { get; set; }
    }
}
