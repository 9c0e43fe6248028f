/*
 * Lists every group from the main model as a checkable presenter and pre-checks the groups already
 * linked to a chosen downtime schedule or turbine. Init builds the presenters and the commands, so
 * it must run before DowntimeSchedule or Turbine is set. Otherwise the setters find no presenters
 * to mark. The check-all and toggle commands edit each presenter's IsChecked. The OK command only
 * asks the view to close, leaving the selection in GroupPresenters.
 */
using System;
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    internal class AddGroupsViewModel : BaseViewModel, IAddGroupsViewModel
    {
        /// <summary>
        /// Source of the full group list and of the group lists keyed by downtime schedule id and
        /// by turbine id.
        /// </summary>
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
        /// Marks a presenter checked when the schedule's group list holds a group with the same Id,
        /// and unchecked otherwise; for example, with groups 1, 2 and 3 and a schedule list of {2},
        /// only group 2 ends checked.
        /// </summary>
        private void SetDowntimeScheduleData()
        {
            // A null schedule or an id with no entry leaves every existing check as it was, rather
            // than clearing it.
            if (DowntimeSchedule != null && mainModel.GroupsByDowntimeSchedule.ContainsKey(DowntimeSchedule.Id))
            {
                var groupsByDowntimeSchedule = mainModel.GroupsByDowntimeSchedule[DowntimeSchedule.Id];
                foreach (var presenter in GroupPresenters)
                {
                    presenter.IsChecked = groupsByDowntimeSchedule.Find(g => g.Id == presenter.Group.Id) != null;
                }
            }
        }

        private Turbine turbine;
        public Turbine Turbine
        {
            get { return turbine; }
            set
            {
                turbine = value;
                SetTurbineData();
            }
        }

        /// <summary>
        /// Same matching as for the schedule, but against the groups listed for the turbine's Id.
        /// </summary>
        private void SetTurbineData()
        {
            if (Turbine != null && mainModel.GroupsByTurbine.ContainsKey(Turbine.Id))
            {
                var groupsByTurbine = mainModel.GroupsByTurbine[Turbine.Id];
                foreach (var presenter in GroupPresenters)
                {
                    presenter.IsChecked = groupsByTurbine.Find(g => g.Id == presenter.Group.Id) != null;
                }
            }
        }

        private ObservableCollection<GroupPresenter> groupPresenters;
        public ObservableCollection<GroupPresenter> GroupPresenters
        {
            // Created on first read, so callers and the setters above never see null.
            get { return groupPresenters ?? (groupPresenters = new ObservableCollection<GroupPresenter>()); }
            set { groupPresenters = value; }
        }

        public IRelayCommand CheckAllItemsCommand { get; set; }
        public IRelayCommand CheckItemCommand { get; set; }
        public IRelayCommand OKCommand { get; set; }

        public AddGroupsViewModel(IMainModel mainModel)
        {
            this.mainModel = mainModel;
        }

        public override void Init()
        {
            // Clearing first means that calling Init again rebuilds the list, and any checks
            // applied before that call are lost.
            base.Init();

            // Initialize the UI
            GroupPresenters.Clear();
            foreach (var group in mainModel.Groups)
            {
                GroupPresenters.Add(new GroupPresenter { Group = group });
            }

            CheckAllItemsCommand = new RelayCommand(_ =>
            {
                foreach (var groupPresenter in GroupPresenters)
                    groupPresenter.IsChecked = true;
            });

            // The parameter must be a GroupPresenter; any other value, including null, is ignored.
            CheckItemCommand = new RelayCommand(o =>
            {
                var presenter = o as GroupPresenter;
                if (presenter != null)
                    presenter.IsChecked = !presenter.IsChecked;
            });

            OKCommand = new RelayCommand(_ =>
            {
                // The true argument signals acceptance; listeners read the checked presenters
                // themselves.
                if (RequestClose != null)
                    RequestClose.Invoke(this, new RequestCloseEventArguments { Args = true });
            });
        }

        public event EventHandler<RequestCloseEventArguments> RequestClose;
    }
}
