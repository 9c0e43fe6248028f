/*
 * Contract for the single-turbine dialog: it exposes the Turbine being edited, a submit command
 * and, unlike the group dialog, an explicit cancel command.
 */
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.Client.Common.MVVM;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    internal interface ITurbineViewModel : IBaseViewModelInterface, IRequestClose
    {
        Turbine Turbine { get; set; }

        IRelayCommand SubmitTurbineCommand { get; set; }

        IRelayCommand CancelCommand { get; set; }
    }
}
