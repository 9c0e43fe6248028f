/*
 * Drives the groups page. It keeps a sorted local copy of the model's groups, tracks one active
 * group, and shows that group's turbines and downtime schedules. Setting ActiveGroup moves the
 * CollectionChanged subscriptions from the old group's link lists to the new group's, then reloads
 * both lists, so later link changes in the model flow into the displayed collections. Each dialog
 * command reuses an injected view model: it calls Init, assigns the group, shows a modal view, and
 * on a confirming RequestClose compares the checked presenters with the displayed list to call the
 * model's link and unlink methods.
 */
namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;

    using Priredor.NortaRex.Client.Common.Extensions;
    using Priredor.NortaRex.Client.Common.MVVM;
    using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
    using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
    using Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules;
    using Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines;

    internal class MainGroupsViewModel : BaseViewModel, IMainGroupsViewModel
    {
        private readonly ILocalizations _localizations;

        private ObservableCollection<Entities.Group> groups;
        private ObservableCollection<Turbine> turbines;
        private ObservableCollection<DowntimeSchedule> downtimeSchedules;
        private Entities.Group activeGroup;
        private readonly IMainModel mainModel;
        private readonly IGroupViewModel groupViewModel;
        private readonly IAddTurbinesViewModel addTurbinesViewModel;
        private readonly IAddDowntimeSchedulesViewModel addDowntimeSchedulesViewModel;

        public ObservableCollection<Entities.Group> Groups
        {
            get => groups ?? (groups = new ObservableCollection<Entities.Group>());
            set => groups = value;
        }

        public ObservableCollection<Turbine> Turbines
        {
            get => turbines ?? (turbines = new ObservableCollection<Turbine>());
            set => turbines = value;
        }

        public ObservableCollection<DowntimeSchedule> DowntimeSchedules
        {
            get => downtimeSchedules ?? (downtimeSchedules = new ObservableCollection<DowntimeSchedule>());
            set => downtimeSchedules = value;
        }

        public Entities.Group ActiveGroup
        {
            get => activeGroup;
            // The old group is unsubscribed before the field is replaced; otherwise its handlers
            // would stay attached and later changes to its lists would be copied into the lists of
            // the new active group. A group with no entry in a map gets no subscription for that
            // map, and GetRelatedItems leaves that list empty.
            set
            {
                if (activeGroup != null)
                {
                    UnobserveRelatedItemChanges(activeGroup);
                }

                activeGroup = value;

                if (activeGroup != null)
                {
                    ObserveRelatedItemChanges(activeGroup);
                }
                
                OnPropertyChanged(nameof(ActiveGroup));
                GetRelatedItems();
            }
        }

        public IRelayCommand SetActiveGroupCommand { get; set; }
        public IRelayCommand CreateGroupCommand { get; set; }
        public IRelayCommand EditGroupCommand { get; set; }
        public IRelayCommand DeleteGroupCommand { get; set; }
        public IRelayCommand AddTurbinesToGroupCommand { get; set; }
        public IRelayCommand RemoveTurbineFromGroupCommand { get; set; }        
        public IRelayCommand AddDowntimeSchedulesToGroupCommand { get; set; }
        public IRelayCommand RemoveDowntimeScheduleFromGroupCommand { get; set; }

        public MainViewModel Parent { get; set; }

        public MainGroupsViewModel(
            IMainModel mainModel,
            IGroupViewModel groupViewModel,
            IAddTurbinesViewModel addTurbinesViewModel,
            IAddDowntimeSchedulesViewModel addDowntimeSchedulesViewModel)
        {
            this.mainModel = mainModel;
            this.groupViewModel = groupViewModel;
            this.addTurbinesViewModel = addTurbinesViewModel;
            this.addDowntimeSchedulesViewModel = addDowntimeSchedulesViewModel;
            _localizations = new Localizations();

            // The parameter must be a Group or null; null clears the selection, and any other type
            // throws InvalidCastException from the cast.
            SetActiveGroupCommand = new RelayCommand(o => ActiveGroup = (Entities.Group)o);
            CreateGroupCommand = new RelayCommand(CreateGroup);
            EditGroupCommand = new RelayCommand(EditGroup);
            DeleteGroupCommand = new RelayCommand(ConfirmDeleteGroup);
            AddTurbinesToGroupCommand = new RelayCommand(AddTurbinesToGroup);
            RemoveTurbineFromGroupCommand = new RelayCommand(RemoveTurbineFromGroup);            
            AddDowntimeSchedulesToGroupCommand = new RelayCommand(AddDowntimeSchedulesToGroup);
            RemoveDowntimeScheduleFromGroupCommand = new RelayCommand(RemoveDowntimeScheduleFromGroup);
        }

        /// <summary>
        /// Init selects the first group after sorting, or sets null when the model has no groups,
        /// which also empties both related lists.
        /// </summary>
        public override void Init()
        {
            base.Init();

            if (mainModel.Groups.Any())
            {
                Groups.Clear();

                foreach (var g in mainModel.Groups)
                {
                    Groups.Add(g);
                }

                Groups.Sort();
                ActiveGroup = Groups[0];
            }
            else
            {
                ActiveGroup = null;
            }

            // From here on, groups added to or removed from the model are mirrored by
            // GroupsOnCollectionChanged.
            mainModel.Groups.CollectionChanged += GroupsOnCollectionChanged;
        }

        /// <summary>
        /// Removals are handled before additions. After a removal the first remaining group becomes
        /// active, so removing B from [A, B, C] leaves [A, C] with A active. After that, each added
        /// group is selected in turn, so the last one added ends up active.
        /// </summary>
        private void GroupsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (var oldItem in notifyCollectionChangedEventArgs.OldItems.OfType<Entities.Group>())
                {
                    // Matching by Id removes the local entry even when the event carries a
                    // different instance with the same Id.
                    Groups.RemoveByMatch(g => g.Id == oldItem.Id);
                }

                Groups.Sort();
                ActiveGroup = Groups.Any() ? Groups[0] : null;
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (var g in notifyCollectionChangedEventArgs.NewItems.OfType<Entities.Group>())
                {
                    Groups.Add(g);
                    ActiveGroup = g;
                }

                Groups.Sort();
            }
        }

        /// <summary>
        /// Rebuilds both lists from the model's maps. They are cleared even when ActiveGroup is
        /// null, so no group shows nothing.
        /// </summary>
        private void GetRelatedItems()
        {
            Turbines.Clear();

            if (ActiveGroup != null)
            {
                if (mainModel.TurbinesByGroup.ContainsKey(ActiveGroup.Id))
                {
                    foreach (var t in mainModel.TurbinesByGroup[ActiveGroup.Id])
                    {
                        Turbines.Add(t);
                    }

                    Turbines.Sort();
                }
            }

            DowntimeSchedules.Clear();

            if (ActiveGroup != null)
            {
                if (mainModel.DowntimeSchedulesByGroup.ContainsKey(ActiveGroup.Id))
                {
                    foreach (var ds in mainModel.DowntimeSchedulesByGroup[ActiveGroup.Id])
                    {
                        DowntimeSchedules.Add(ds);
                    }

                    DowntimeSchedules.Sort();
                }
            }
        }

        /// <summary>
        /// Must be paired with ObserveRelatedItemChanges on the same group, using the same
        /// map-entry checks.
        /// </summary>
        private void UnobserveRelatedItemChanges(Entities.Group group)
        {
            if (mainModel.TurbinesByGroup.ContainsKey(group.Id))
            {
                mainModel.TurbinesByGroup[group.Id].CollectionChanged -= TurbinesByGroupOnCollectionChanged;
            }

            if (mainModel.DowntimeSchedulesByGroup.ContainsKey(group.Id))
            {
                mainModel.DowntimeSchedulesByGroup[group.Id].CollectionChanged -= DowntimeSchedulesByGroupOnCollectionChanged;
            }
        }

        private void ObserveRelatedItemChanges(Entities.Group group)
        {
            if (mainModel.TurbinesByGroup.ContainsKey(group.Id))
            {
                mainModel.TurbinesByGroup[group.Id].CollectionChanged += TurbinesByGroupOnCollectionChanged;
            }

            if (mainModel.DowntimeSchedulesByGroup.ContainsKey(group.Id))
            {
                mainModel.DowntimeSchedulesByGroup[group.Id].CollectionChanged += DowntimeSchedulesByGroupOnCollectionChanged;
            }
        }

        /// <summary>
        /// Applies model changes one item at a time without re-sorting, so new turbines are
        /// appended at the end until the next full reload or the Sort in AddTurbinesToGroup.
        /// </summary>
        private void TurbinesByGroupOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (Turbine oldItem in notifyCollectionChangedEventArgs.OldItems)
                {
                    Turbines.Remove(oldItem);
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (Turbine newItem in notifyCollectionChangedEventArgs.NewItems)
                {
                    Turbines.Add(newItem);
                }
            }
        }

        /// <summary>
        /// Mirrors schedule links for the active group in the same way; nothing here re-sorts the
        /// list.
        /// </summary>
        private void DowntimeSchedulesByGroupOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (DowntimeSchedule oldItem in notifyCollectionChangedEventArgs.OldItems)
                {
                    DowntimeSchedules.Remove(oldItem);
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (DowntimeSchedule newItem in notifyCollectionChangedEventArgs.NewItems)
                {
                    DowntimeSchedules.Add(newItem);
                }
            }
        }

        private void CreateGroup(object obj)
        {
            // The shared groupViewModel is reset by Init on every open, so no state from an
            // earlier create or edit is carried over.
            var view = new GroupView()
            {
                DataContext = groupViewModel
            };

            groupViewModel.Init();

            // The handler listens only while this dialog is open, so closing an edit dialog
            // does not run it.
            EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
            {
                // Only a Group argument changes the selection; any other Args value leaves the
                // current group active.
                if (arguments.Args is Entities.Group group)
                {
                    ActiveGroup = group;
                }
            };

            groupViewModel.RequestClose += onRequestClose;
            // ShowDialog blocks until the window closes, so the handler is detached only after the
            // dialog is done.
            view.ShowDialog();
            groupViewModel.RequestClose -= onRequestClose;
        }

        /// <summary>
        /// Group is assigned after Init, the same order the other dialogs use. No close handler is
        /// attached, so this method changes no selection.
        /// </summary>
        private void EditGroup(object obj)
        {
            if (obj is Entities.Group group)
            {
                var view = new GroupView()
                {
                    DataContext = groupViewModel
                };

                groupViewModel.Init();
                groupViewModel.Group = group;
                view.ShowDialog();
            }
        }

        /// <summary>
        /// Parent must be set before this runs. OK deletes the group and Cancel only hides the
        /// message; the parameter is cast to Group for the name shown in the message.
        /// </summary>
        private void ConfirmDeleteGroup(object o)
        {
            Parent.ShowMessage(
                _localizations.GetLocalization("ConfirmRemoveGroup_Caption"),
                $"{_localizations.GetLocalization("ConfirmRemoveGroup_Message")} \"{((Entities.Group)o).Name}\"",
                _localizations.GetLocalization("OK_Button"),
                new RelayCommand(e =>
                {
                    DeleteGroup(o);
                }),
                _localizations.GetLocalization("Cancel_Button"),
                new RelayCommand(Parent.HideMessage));
        }

        private void DeleteGroup(object obj)
        {
            if (obj is Entities.Group group)
            {
                // The selection is cleared only when the model reports a successful deletion of
                // the group that is active. The message is hidden whether or not the deletion
                // succeeded.
                if (mainModel.DeleteGroup(group.Id) && ActiveGroup == group)
                {
                    ActiveGroup = null;
                }

                Parent.HideMessage(null);
            }
        }

        private void AddTurbinesToGroup(object obj)
        {
            if (ActiveGroup != null)
            {
                var view = new AddTurbinesView()
                {
                    DataContext = addTurbinesViewModel
                };

                addTurbinesViewModel.Init();
                // Group is assigned after Init so the presenters already exist when the dialog
                // marks the turbines that are already linked.
                addTurbinesViewModel.Group = ActiveGroup;

                EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
                {
                    // Only differences reach the model. For example, with T1 and T2 displayed and
                    // T2 and T3 checked, T3 is linked, T1 is unlinked and T2 is left alone.
                    if (arguments != null && Convert.ToBoolean(arguments.Args))
                    {
                        foreach (var tp in addTurbinesViewModel.TurbinePresenters)
                        {
                            if (tp.IsChecked)
                            {
                                if (!Turbines.Contains(tp.Turbine))
                                {
                                    mainModel.LinkGroupAndTurbine(ActiveGroup.Id, tp.Turbine.Id);
                                }
                            }
                            else if (Turbines.Contains(tp.Turbine))
                            {
                                mainModel.UnlinkGroupAndTurbine(ActiveGroup.Id, tp.Turbine.Id);
                            }
                        }

                        // Sorting puts back in order any turbines the collection-changed handler
                        // appended while the links were updated.
                        Turbines.Sort();
                    }
                };
                
                addTurbinesViewModel.RequestClose += onRequestClose;
                view.ShowDialog();
                addTurbinesViewModel.RequestClose -= onRequestClose;
            }
        }

        /// <summary>
        /// This changes only the model; the displayed list follows through the collection-changed
        /// subscription.
        /// </summary>
        private void RemoveTurbineFromGroup(object obj)
        {
            if (obj is Turbine turbine)
            {
                mainModel.UnlinkGroupAndTurbine(ActiveGroup.Id, turbine.Id);
            }
        }

        private void AddDowntimeSchedulesToGroup(object obj)
        {
            if (ActiveGroup != null)
            {
                var view = new AddDowntimeSchedulesView()
                {
                    DataContext = addDowntimeSchedulesViewModel
                };

                addDowntimeSchedulesViewModel.Init();
                // Group must follow Init, because SetGroupData checks only the presenters that
                // Init has already created.
                addDowntimeSchedulesViewModel.Group = ActiveGroup;

                EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
                {
                    // Same comparison as for turbines: checked and not shown means link, unchecked
                    // and shown means unlink. The schedule list is not re-sorted afterwards.
                    if (arguments != null && Convert.ToBoolean(arguments.Args))
                    {
                        foreach (var dp in addDowntimeSchedulesViewModel.DowntimeSchedulePresenters)
                        {
                            if (dp.IsChecked)
                            {
                                if (!DowntimeSchedules.Contains(dp.DowntimeSchedule))
                                {
                                    mainModel.LinkDowntimeScheduleAndGroup(dp.DowntimeSchedule.Id, ActiveGroup.Id);
                                }
                            }
                            else if (DowntimeSchedules.Contains(dp.DowntimeSchedule))
                            {
                                mainModel.UnlinkDowntimeScheduleAndGroup(dp.DowntimeSchedule.Id, ActiveGroup.Id);
                            }
                        }
                    }
                };

                addDowntimeSchedulesViewModel.RequestClose += onRequestClose;
                view.ShowDialog();
                addDowntimeSchedulesViewModel.RequestClose -= onRequestClose;
            }
        }

        /// <summary>
        /// Unlinks in the model only; DowntimeSchedulesByGroupOnCollectionChanged removes the item
        /// from the displayed list.
        /// </summary>
        private void RemoveDowntimeScheduleFromGroup(object obj)
        {
            if (obj is DowntimeSchedule downtimeSchedule)
            {
                mainModel.UnlinkDowntimeScheduleAndGroup(downtimeSchedule.Id, ActiveGroup.Id);
            }
        }
    }
}
