/*
 * Builds a checklist of every downtime schedule in the main model, sorted by name, so the user can
 * tick schedules for one turbine or one group. Init must run first because it fills the presenter
 * list and creates the commands. Assigning Turbine or Group afterwards marks a presenter as
 * checked when its schedule is already linked to that item in the model's per-turbine or per-group
 * map. The OK command raises RequestClose with Args set to true, and the caller then reads the
 * IsChecked flags from the presenters.
 */
namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Priredor.NortaRex.Client.Common.Extensions;
    using Priredor.NortaRex.Client.Common.MVVM;
    using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

    internal class AddDowntimeSchedulesViewModel : BaseViewModel, IAddDowntimeSchedulesViewModel
    {
        private Turbine turbine;
        private Entities.Group group;
        private ObservableCollection<DowntimeSchedulePresenter> downtimeSchedulePresenters;

        private readonly IMainModel mainModel;

        public Turbine Turbine
        {
            get => turbine;
            set
            {
                turbine = value;
                SetTurbineData();
            }
        }

        /// <summary>
        /// Schedules are matched by Id, not by reference, so a presenter is checked when any linked
        /// schedule shares its Id. When the turbine has no entry in the map, every flag keeps the
        /// value it already had.
        /// </summary>
        private void SetTurbineData()
        {
            if (Turbine != null)
            {
                if (mainModel.DowntimeSchedulesByTurbine.ContainsKey(Turbine.Id))
                {
                    var associatedDowntimeSchedules = mainModel.DowntimeSchedulesByTurbine[Turbine.Id];

                    foreach (var dsp in DowntimeSchedulePresenters)
                    {
                        dsp.IsChecked = associatedDowntimeSchedules.Find(ds => ds.Id == dsp.DowntimeSchedule.Id) != null;
                    }
                }
            }
        }

        public Entities.Group Group
        {
            get => group;
            set
            {
                group = value;
                SetGroupData();
            }
        }

        /// <summary>
        /// Works like SetTurbineData but reads the per-group map, so it also depends on Init having
        /// filled the presenters first.
        /// </summary>
        private void SetGroupData()
        {
            if (Group != null)
            {
                if (mainModel.DowntimeSchedulesByGroup.ContainsKey(Group.Id))
                {
                    var associatedDowntimeSchedules = mainModel.DowntimeSchedulesByGroup[Group.Id];

                    foreach (var dsp in DowntimeSchedulePresenters)
                    {
                        dsp.IsChecked = associatedDowntimeSchedules.Find(ds => ds.Id == dsp.DowntimeSchedule.Id) != null;
                    }
                }
            }
        }

        public ObservableCollection<DowntimeSchedulePresenter> DowntimeSchedulePresenters
        {
            // The list is created on first read, so bindings and the Set methods never see null,
            // even before Init.
            get => downtimeSchedulePresenters ?? (downtimeSchedulePresenters = new ObservableCollection<DowntimeSchedulePresenter>());
            set => downtimeSchedulePresenters = value;
        }

        public IRelayCommand CheckAllItemsCommand { get; set; }
        public IRelayCommand CheckItemCommand { get; set; }
        public IRelayCommand OKCommand { get; set; }

        public event EventHandler<RequestCloseEventArguments> RequestClose;

        public AddDowntimeSchedulesViewModel(IMainModel mainModel)
        {
            this.mainModel = mainModel;
        }

        public override void Init()
        {
            base.Init();            

            // Clearing first keeps repeated Init calls, one for each time the dialog is opened,
            // from stacking duplicate presenters.
            DowntimeSchedulePresenters.Clear();

            foreach (var ds in mainModel.DowntimeSchedules.OrderBy(ds => ds.Name))
            {
                DowntimeSchedulePresenters.Add(new DowntimeSchedulePresenter() { DowntimeSchedule = ds });
            }

            // These commands only change the IsChecked flags on the presenters; the model is left
            // alone until the caller processes the OK result.
            CheckAllItemsCommand = new RelayCommand(o =>
            {
                foreach (var p in DowntimeSchedulePresenters)
                {
                    p.IsChecked = true;
                }
            });

            CheckItemCommand = new RelayCommand(o =>
            {
                // A parameter that is not a presenter is ignored.
                if (o is DowntimeSchedulePresenter selected)
                {
                    selected.IsChecked = !selected.IsChecked;
                }
            });

            OKCommand = new RelayCommand(o =>
            {
                // Args set to true marks the close as a confirmation; the callers only apply
                // changes when Convert.ToBoolean(Args) is true.
                RequestClose?.Invoke(this, new RequestCloseEventArguments() { Args = true });
            });
        }
    }
}
