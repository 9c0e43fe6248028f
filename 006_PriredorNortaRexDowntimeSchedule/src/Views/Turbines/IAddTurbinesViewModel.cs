/*
 * Contract for the turbine check-list dialog, matching the group one. Its target is a
 * DowntimeSchedule or a Group, TurbinePresenter items are checked singly or all together, and
 * OKCommand confirms.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    public interface IAddTurbinesViewModel : IBaseViewModelInterface, IRequestClose
    {
        DowntimeSchedule DowntimeSchedule { get; set; }

        Group Group { get; set; }

        ObservableCollection<TurbinePresenter> TurbinePresenters { get; set; }

        IRelayCommand CheckAllItemsCommand { get; set; }

        IRelayCommand CheckItemCommand { get; set; }

        IRelayCommand OKCommand { get; set; }
    }
}
