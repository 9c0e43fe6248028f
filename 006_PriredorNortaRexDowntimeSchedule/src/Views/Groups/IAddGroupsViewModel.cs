/*
 * Contract for a check-list dialog that adds groups to a downtime schedule or a turbine. Groups
 * are wrapped in GroupPresenter items that can be checked one at a time or all at once, and
 * OKCommand confirms.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    public interface IAddGroupsViewModel : IBaseViewModelInterface, IRequestClose
    {
        DowntimeSchedule DowntimeSchedule { get; set; }

        Turbine Turbine { get; set; }

        ObservableCollection<GroupPresenter> GroupPresenters { get; set; }

        IRelayCommand CheckAllItemsCommand { get; set; }

        IRelayCommand CheckItemCommand { get; set; }

        IRelayCommand OKCommand { get; set; }
    }
}
