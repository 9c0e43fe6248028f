/*
 * Drives the dialog for choosing turbines. Init rebuilds one unticked presenter for each turbine
 * in the main model and creates the commands. Setting DowntimeSchedule or Group after that ticks
 * exactly the turbines the model links to it. The order matters: if either is assigned before
 * Init, there are no presenters to tick, and Init then replaces them all unticked.
 */
using System;
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
    /// <summary>
    /// Lists every known turbine as a checkable presenter; assigning a schedule or a group after
    /// Init ticks the turbines linked to it. OK reports the operator's choice through RequestClose.
    /// </summary>
    internal class AddTurbinesViewModel : BaseViewModel, IAddTurbinesViewModel
    {
        private readonly IMainModel mainModel;

        private DowntimeSchedule downtimeSchedule;
        public DowntimeSchedule DowntimeSchedule
        {
            get { return downtimeSchedule; }
            set
            {
                downtimeSchedule = value;
                SetDowntimeScheduleData();
            }
        }

        /// <summary>
        /// Each presenter is ticked if its turbine's Id is in the schedule's list and unticked if
        /// not, so earlier ticks are overwritten. A null schedule, or one with no entry in
        /// TurbinesByDowntimeSchedule, leaves every tick as it was. Example: if the list holds Ids
        /// 3 and 7, presenters for 3, 5 and 7 become ticked, unticked and ticked.
        /// </summary>
        private void SetDowntimeScheduleData()
        {
            if (DowntimeSchedule != null && mainModel.TurbinesByDowntimeSchedule.ContainsKey(DowntimeSchedule.Id))
            {
                var turbinesByDowntimeSchedule = mainModel.TurbinesByDowntimeSchedule[DowntimeSchedule.Id];
                foreach (var presenter in TurbinePresenters)
                {
                    presenter.IsChecked = turbinesByDowntimeSchedule.Find(t => t.Id == presenter.Turbine.Id) != null;
                }
            }
        }

        private Group group;
        public Group Group
        {
            get { return group; }
            set
            {
                group = value;
                SetGroupData();
            }
        }

        /// <summary>
        /// Same matching as for schedules, against the group's entry in TurbinesByGroup.
        /// </summary>
        private void SetGroupData()
        {
            if (Group != null && mainModel.TurbinesByGroup.ContainsKey(Group.Id))
            {
                var turbinesByGroup = mainModel.TurbinesByGroup[Group.Id];
                foreach (var presenter in TurbinePresenters)
                {
                    presenter.IsChecked = turbinesByGroup.Find(t => t.Id == presenter.Turbine.Id) != null;
                }
            }
        }

        private ObservableCollection<TurbinePresenter> turbinePresenters;
        /// <summary>
        /// Created on first read, so bindings and Init always find a collection to fill.
        /// </summary>
        public ObservableCollection<TurbinePresenter> TurbinePresenters
        {
            get { return turbinePresenters ?? (turbinePresenters = new ObservableCollection<TurbinePresenter>()); }
            set { turbinePresenters = value; }
        }

        public IRelayCommand CheckAllItemsCommand { get; set; }
        public IRelayCommand CheckItemCommand { get; set; }
        public IRelayCommand OKCommand { get; set; }

        public AddTurbinesViewModel(IMainModel mainModel)
        {
            this.mainModel = mainModel;
        }

        public override void Init()
        {
            base.Init();

            TurbinePresenters.Clear();
            foreach (var turbine in mainModel.Turbines)
            {
                TurbinePresenters.Add(new TurbinePresenter { Turbine = turbine });
            }

            CheckAllItemsCommand = new RelayCommand(_ =>
            {
                foreach (var turbinePresenter in TurbinePresenters)
                    turbinePresenter.IsChecked = true;
            });

            // Toggles the row passed as the command parameter; any other parameter does nothing.
            CheckItemCommand = new RelayCommand(o =>
            {
                var presenter = o as TurbinePresenter;
                if (presenter != null)
                    presenter.IsChecked = !presenter.IsChecked;
            });

            // OK reports true and leaves reading the ticked presenters to whoever handles
            // RequestClose. With no handler attached, nothing happens.
            OKCommand = new RelayCommand(_ =>
            {
                if (RequestClose != null)
                    RequestClose.Invoke(this, new RequestCloseEventArguments { Args = true });
            });
        }

        public event EventHandler<RequestCloseEventArguments> RequestClose;
    }
}
