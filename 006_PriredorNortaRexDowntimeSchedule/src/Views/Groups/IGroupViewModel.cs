/*
 * Contract for a single-group dialog that exposes the Group being edited and a command that
 * submits it.
 */
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.Client.Common.MVVM;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    internal interface IGroupViewModel : IBaseViewModelInterface, IRequestClose
    {
        Group Group { get; set; }

        IRelayCommand SubmitGroupCommand { get; set; }
    }
}
