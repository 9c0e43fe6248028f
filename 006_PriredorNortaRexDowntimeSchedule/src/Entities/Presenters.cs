/*
 * Wraps an entity as a check-list row. Only IsChecked raises PropertyChanged; replacing the
 * wrapped entity does not notify the view.
 */
namespace Priredor.NortaRex.DowntimeScheduler.Client.Entities
{
    /// <summary>
    /// A check-list row: one entity and whether it is ticked.
    /// </summary>
    public abstract class CheckPresenter : NotifyingEntity
    {
        private bool isChecked;

        public bool IsChecked { get => isChecked; set => Set(ref isChecked, value); }
    }

    public class DowntimeSchedulePresenter : CheckPresenter
    {
        public DowntimeSchedule DowntimeSchedule { get; set; }
    }

    public class GroupPresenter : CheckPresenter
    {
        public Group Group { get; set; }
    }

    public class TurbinePresenter : CheckPresenter
    {
        public Turbine Turbine { get; set; }
    }
}
