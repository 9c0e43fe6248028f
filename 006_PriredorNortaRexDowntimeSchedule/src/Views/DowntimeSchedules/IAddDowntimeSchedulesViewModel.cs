/*
 * Closable view model contract that holds a turbine, a group and a list of schedule presenters,
 * with commands to check one item, check all items, and accept.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    internal interface IAddDowntimeSchedulesViewModel : IBaseViewModelInterface, IRequestClose
    {
        Turbine Turbine { get; set; }
        Group Group { get; set; }
        ObservableCollection<DowntimeSchedulePresenter> DowntimeSchedulePresenters { get; set; }
        IRelayCommand CheckAllItemsCommand { get; set; }
        IRelayCommand CheckItemCommand { get; set; }
        IRelayCommand OKCommand { get; set; }
    }
}
