/*
 * Mirrors the main model's downtime schedules in a sorted local list, tracks one active schedule,
 * and shows the turbines and groups linked to it. Setting ActiveDowntimeSchedule moves the
 * collection-change subscriptions from the old schedule's turbine and group lists to the new
 * one's, then reloads Turbines and Groups through GetRelatedItems. Init copies and sorts the
 * model's schedules, makes the first one active, and subscribes to the model's schedule list so
 * later adds and removes are mirrored. The commands open the editor and the add-turbines and
 * add-groups dialogs, confirm deletes through Parent's message box, and link or unlink items in
 * the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules
{
    public class MainSchedulesViewModel : BaseViewModel, IMainSchedulesViewModel
    {
        private ObservableCollection<DowntimeSchedule> downtimeSchedules;
        private readonly ILocalizations _localizations;
        private ObservableCollection<Turbine> turbines;
        private ObservableCollection<Group> groups;
        private DowntimeSchedule activeDowntimeSchedule;
        private readonly IMainModel mainModel;
        private Settings settings;
        /// <summary>
        /// Created empty on first read; assigning null means the next read creates a fresh empty
        /// collection.
        /// </summary>
        public ObservableCollection<DowntimeSchedule> DowntimeSchedules { get => downtimeSchedules ?? (downtimeSchedules = new ObservableCollection<DowntimeSchedule>()); set => downtimeSchedules = value; }

        private readonly IDowntimeScheduleViewModel downtimeScheduleViewModel;
        private readonly IAddGroupsViewModel addGroupsViewModel;
        private readonly IAddTurbinesViewModel addTurbinesViewModel;

        public ObservableCollection<Turbine> Turbines { get => turbines ?? (turbines = new ObservableCollection<Turbine>()); set => turbines = value; }
        
        public ObservableCollection<Group> Groups { get => groups ?? (groups = new ObservableCollection<Group>()); set => groups = value; }

        public DowntimeSchedule ActiveDowntimeSchedule
        {
            get => activeDowntimeSchedule;
            set
            {
                // The old schedule is unsubscribed before the field is replaced; otherwise its
                // turbine and group lists would keep pushing their changes into Turbines and
                // Groups. Assigning the same schedule again unsubscribes, resubscribes and
                // reloads.
                if (activeDowntimeSchedule != null)
                {
                    UnobserveUpdates(activeDowntimeSchedule);
                }

                activeDowntimeSchedule = value;

                if (activeDowntimeSchedule != null)
                {
                    // Only lists that already exist in the model at this moment are watched, and a
                    // schedule with no entry gets no subscription.
                    ObserveUpdates(activeDowntimeSchedule);
                }

                OnPropertyChanged(nameof(ActiveDowntimeSchedule));
                // Turbines and Groups are rebuilt for the new value, and a null value leaves both
                // empty.
                GetRelatedItems();
            }
        }

        public IRelayCommand SetActiveDowntimeScheduleCommand { get; set; }
        public IRelayCommand ShowDowntimeScheduleViewCommand { get; set; }
        public IRelayCommand EditDowntimeScheduleCommand { get; set; }
        public IRelayCommand DeleteDowntimeScheduleCommand { get; set; }
        public IRelayCommand AddTurbinesToDowntimeScheduleCommand { get; set; }
        public IRelayCommand RemoveTurbineFromDowntimeScheduleCommand { get; set; }
        public IRelayCommand AddGroupsToDowntimeScheduleCommand { get; set; }
        public IRelayCommand RemoveGroupFromDowntimeScheduleCommand { get; set; }

        public Settings Settings
        {
            get => settings;
            set
            {
                settings = value;
                OnPropertyChanged(nameof(Settings));
            }
        }

        public MainViewModel Parent { get; set; }

        public MainSchedulesViewModel(IMainModel mainModel, 
            IDowntimeScheduleViewModel downtimeScheduleViewModel,
            IAddGroupsViewModel addGroupsViewModel,
            IAddTurbinesViewModel addTurbinesViewModel)
        {
            this.mainModel = mainModel;
            this.downtimeScheduleViewModel = downtimeScheduleViewModel;
            this.addGroupsViewModel = addGroupsViewModel;
            this.addTurbinesViewModel = addTurbinesViewModel;
            _localizations = new Localizations();

            ShowDowntimeScheduleViewCommand = new RelayCommand(ShowDowntimeScheduleView);
            EditDowntimeScheduleCommand = new RelayCommand(EditDowntimeSchedule);
            DeleteDowntimeScheduleCommand = new RelayCommand(ConfirmDeleteDowntimeSchedule);
            SetActiveDowntimeScheduleCommand = new RelayCommand(
                o =>
                {
                    // A null parameter clears the selection, and a parameter of another type
                    // throws InvalidCastException.
                    ActiveDowntimeSchedule = (DowntimeSchedule) o;
                });
            AddTurbinesToDowntimeScheduleCommand = new RelayCommand(AddTurbinesToSchedule);
            RemoveTurbineFromDowntimeScheduleCommand = new RelayCommand(RemoveTurbineFromSchedule);
            AddGroupsToDowntimeScheduleCommand = new RelayCommand(AddGroupsToSchedule);
            RemoveGroupFromDowntimeScheduleCommand = new RelayCommand(RemoveGroupFromSchedule);
        }
        
        public override void Init()
        {
            base.Init();

            // The local list is cleared and refilled only when the model has schedules. When the
            // model has none, only the active schedule is reset to null.
            if (mainModel.DowntimeSchedules.Any())
            {
                DowntimeSchedules.Clear();
                foreach (var downtimeSchedule in mainModel.DowntimeSchedules)
                {
                    DowntimeSchedules.Add(downtimeSchedule);
                }

                DowntimeSchedules.Sort();
                // The sort runs before index 0 is read, so the active schedule is the first one in
                // sorted order.
                ActiveDowntimeSchedule = DowntimeSchedules[0];
            }
            else
            {
                ActiveDowntimeSchedule = null;
            }

            // From here on, changes to the model's list reach the local list only through
            // OnDowntimeSchedulesCollectionChanged.
            mainModel.DowntimeSchedules.CollectionChanged += OnDowntimeSchedulesCollectionChanged;

            Settings = mainModel.Settings;
        }

        /// <summary>
        /// Removed schedules are matched by Id, so a different instance with the same Id is still
        /// removed. If the active schedule is removed, the first remaining schedule becomes active,
        /// or null when none is left. Each added schedule becomes active in turn, so adding A then
        /// B in one event leaves B active. A Reset event carries neither item list and changes
        /// nothing here.
        /// </summary>
        private void OnDowntimeSchedulesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                foreach (var downtimeSchedule in args.OldItems.OfType<DowntimeSchedule>())
                {
                    var listedSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeSchedule.Id);
                    if (listedSchedule != null)
                    {
                        DowntimeSchedules.Remove(listedSchedule);

                        if (listedSchedule == ActiveDowntimeSchedule)
                        {
                            // The replacement is chosen before the re-sort, so "first" here means
                            // first in the list's current order.
                            ActiveDowntimeSchedule = DowntimeSchedules.Any() ? DowntimeSchedules[0] : null;
                        }
                    }
                }

                DowntimeSchedules.Sort();
            }

            if (args.NewItems != null)
            {
                // Unlike the OfType filter above, this cast throws if an added item is not a
                // DowntimeSchedule.
                foreach (DowntimeSchedule downtimeSchedule in args.NewItems)
                {
                    DowntimeSchedules.Add(downtimeSchedule);
                    ActiveDowntimeSchedule = downtimeSchedule;
                }

                DowntimeSchedules.Sort();
            }
        }

        private void ShowDowntimeScheduleView(object obj)
        {
            // The dialog shares one injected view model, and Init runs on it before the modal
            // dialog blocks until it closes.
            var downtimeScheduleView = new DowntimeScheduleView { DataContext = downtimeScheduleViewModel };
            downtimeScheduleViewModel.Init();
            downtimeScheduleView.ShowDialog();
        }

        private void UnobserveUpdates(DowntimeSchedule downtimeSchedule)
        {
            // The ContainsKey checks avoid a KeyNotFoundException for schedules that have no
            // turbine or group list.
            if (mainModel.TurbinesByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
            {
                mainModel.TurbinesByDowntimeSchedule[downtimeSchedule.Id].CollectionChanged -= TurbinesByDowntimeScheduleOnCollectionChanged;
            }
            if (mainModel.GroupsByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
            {
                mainModel.GroupsByDowntimeSchedule[downtimeSchedule.Id].CollectionChanged -= GroupsByDowntimeScheduleOnCollectionChanged;
            }
        }

        private void ObserveUpdates(DowntimeSchedule downtimeSchedule)
        {
            if (mainModel.TurbinesByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
            {
                mainModel.TurbinesByDowntimeSchedule[downtimeSchedule.Id].CollectionChanged += TurbinesByDowntimeScheduleOnCollectionChanged;
            }
            if (mainModel.GroupsByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
            {
                mainModel.GroupsByDowntimeSchedule[downtimeSchedule.Id].CollectionChanged += GroupsByDowntimeScheduleOnCollectionChanged;
            }
        }

        /// <summary>
        /// Applies item-level changes from the active schedule's model list to Turbines. Remove
        /// relies on the item's equality, and added turbines are not sorted, so they land at the
        /// end.
        /// </summary>
        private void TurbinesByDowntimeScheduleOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (Turbine turbine in notifyCollectionChangedEventArgs.OldItems)
                {
                    Turbines.Remove(turbine);
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (Turbine turbine in notifyCollectionChangedEventArgs.NewItems)
                {
                    Turbines.Add(turbine);
                }
            }
        }

        /// <summary>
        /// Does for Groups what the turbine handler does for Turbines: items removed from the model
        /// list are removed from Groups, and added ones are appended unsorted.
        /// </summary>
        private void GroupsByDowntimeScheduleOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            if (notifyCollectionChangedEventArgs.OldItems != null)
            {
                foreach (Group group in notifyCollectionChangedEventArgs.OldItems)
                {
                    Groups.Remove(group);
                }
            }

            if (notifyCollectionChangedEventArgs.NewItems != null)
            {
                foreach (Group group in notifyCollectionChangedEventArgs.NewItems)
                {
                    Groups.Add(group);
                }
            }
        }

        private void EditDowntimeSchedule(object obj)
        {
            var downtimeScheduleView = new DowntimeScheduleView {DataContext = downtimeScheduleViewModel};
            downtimeScheduleViewModel.Init();
            // The passed schedule is given to the shared view model after Init and before the
            // modal dialog opens.
            downtimeScheduleViewModel.DowntimeSchedule = (DowntimeSchedule) obj;
            downtimeScheduleView.ShowDialog();
        }

        private void ConfirmDeleteDowntimeSchedule(object o)
        {
            // Parent must be assigned before this command runs. OK runs DeleteDowntimeSchedule
            // with the same schedule, and Cancel only hides the message.
            Parent.ShowMessage(
                _localizations.GetLocalization("ConfirmDeleteSchedule_Caption"),
                _localizations.GetLocalization("ConfirmDeleteSchedule_Message") + " \"" + ((DowntimeSchedule)o).Name + "\"",
                _localizations.GetLocalization("OK_Button"),
                new RelayCommand(e => DeleteDowntimeSchedule(o)),
                _localizations.GetLocalization("Cancel_Button"),
                new RelayCommand(Parent.HideMessage));
        }
        
        private void DeleteDowntimeSchedule(object obj)
        {
            var downtimeSchedule = obj as DowntimeSchedule;
            if (downtimeSchedule != null)
            {
                // The local list changes only when the model reports success. If the model's
                // delete already raised a removal event, this Remove finds nothing and returns
                // false.
                if (mainModel.DeleteDowntimeSchedule(downtimeSchedule.Id))
                {
                    DowntimeSchedules.Remove(downtimeSchedule);
                }

                // The message is hidden whether or not the delete succeeded, but not when obj is
                // not a schedule.
                Parent.HideMessage(null);
            }
        }

        private void GetRelatedItems()
        {
            // Both lists are cleared first, so the view is empty when there is no active schedule
            // or no entry for it.
            Turbines.Clear();
            if (ActiveDowntimeSchedule != null && mainModel.TurbinesByDowntimeSchedule != null && mainModel.TurbinesByDowntimeSchedule.ContainsKey(ActiveDowntimeSchedule.Id))
            {
                // ContainsKey has already passed here, so this lookup always finds the schedule's
                // list.
                foreach (var turbine in mainModel.TurbinesByDowntimeSchedule.FirstOrDefault(kvp => kvp.Key == ActiveDowntimeSchedule.Id).Value)
                {
                    Turbines.Add(turbine);
                }
                Turbines.Sort();
            }

            Groups.Clear();
            if (ActiveDowntimeSchedule != null && mainModel.GroupsByDowntimeSchedule != null && mainModel.GroupsByDowntimeSchedule.ContainsKey(ActiveDowntimeSchedule.Id))
            {
                foreach (var group in mainModel.GroupsByDowntimeSchedule.FirstOrDefault(kvp => kvp.Key == ActiveDowntimeSchedule.Id).Value)
                {
                    // A null group is still listed, but its turbines are not refilled.
                    Groups.Add(group);

                    if (group != null && mainModel.TurbinesByGroup.ContainsKey(group.Id))
                    {
                        // Each listed Group object's own Turbines list is rebuilt from the model's
                        // TurbinesByGroup entry, which changes the shared Group instance itself.
                        group.Turbines.Clear();
                        foreach (var turbine in mainModel.TurbinesByGroup[group.Id])
                        {
                            group.Turbines.Add(turbine);
                        }
                    }
                }
                Groups.Sort();
            }
        }

        private void AddTurbinesToSchedule(object obj)
        {
            if (ActiveDowntimeSchedule != null)
            {
                var addTurbinesView = new AddTurbinesView { DataContext = addTurbinesViewModel };
                addTurbinesViewModel.Init();
                addTurbinesViewModel.DowntimeSchedule = ActiveDowntimeSchedule;
                // The handler listens only while this dialog is open.
                EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
                {
                    // Changes apply only when the close request's Args converts to true.
                    // Convert.ToBoolean turns null into false, and a value it cannot convert
                    // throws.
                    if (arguments != null && Convert.ToBoolean(arguments.Args))
                    {
                        // Each presenter is compared with the current Turbines list, so only
                        // differences reach the model. For example, with T1 listed, T1 unchecked
                        // and T2 checked, T1 is unlinked and T2 is linked, while a checked T1
                        // would cause no call.
                        foreach (var turbinePresenter in addTurbinesViewModel.TurbinePresenters)
                        {
                            if (turbinePresenter.IsChecked)
                            {
                                if (!Turbines.Contains(turbinePresenter.Turbine))
                                {
                                    mainModel.LinkDowntimeScheduleAndTurbine(ActiveDowntimeSchedule.Id, turbinePresenter.Turbine.Id);
                                }
                            }
                            else
                            {
                                if (Turbines.Contains(turbinePresenter.Turbine))
                                {
                                    mainModel.UnlinkDowntimeScheduleAndTurbine(ActiveDowntimeSchedule.Id, turbinePresenter.Turbine.Id);
                                }
                            }
                        }

                        Turbines.Sort();
                    }
                };
                addTurbinesViewModel.RequestClose += onRequestClose;
                addTurbinesView.ShowDialog();
                // Detaching after ShowDialog returns stops a later close of the shared view model
                // from running this handler again.
                addTurbinesViewModel.RequestClose -= onRequestClose;
            }
        }

        private void RemoveTurbineFromSchedule(object obj)
        {
            var turbine = obj as Turbine;
            // ActiveDowntimeSchedule must be non-null here, because it is read without a check.
            // The turbine leaves the local list only when the model reports the unlink succeeded.
            if (turbine != null && mainModel.UnlinkDowntimeScheduleAndTurbine(ActiveDowntimeSchedule.Id, turbine.Id))
            {
                Turbines.Remove(turbine);
            }
        }

        private void AddGroupsToSchedule(object obj)
        {
            if (ActiveDowntimeSchedule != null)
            {
                var addGroupsView = new AddGroupsView { DataContext = addGroupsViewModel };
                addGroupsViewModel.Init();
                addGroupsViewModel.DowntimeSchedule = ActiveDowntimeSchedule;
                // Same flow as the turbine dialog: the handler listens only while the dialog is
                // open and changes apply only on a true close result.
                EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
                {
                    if (arguments != null && Convert.ToBoolean(arguments.Args))
                    {
                        foreach (var groupPresenter in addGroupsViewModel.GroupPresenters)
                        {
                            if (groupPresenter.IsChecked)
                            {
                                // A checked group that is already listed and an unchecked group
                                // that is not listed cause no model call.
                                if (!Groups.Contains(groupPresenter.Group))
                                {
                                    mainModel.LinkDowntimeScheduleAndGroup(ActiveDowntimeSchedule.Id, groupPresenter.Group.Id);
                                }
                            }
                            else
                            {
                                if (Groups.Contains(groupPresenter.Group))
                                {
                                    mainModel.UnlinkDowntimeScheduleAndGroup(ActiveDowntimeSchedule.Id, groupPresenter.Group.Id);
                                }
                            }
                        }

                        Groups.Sort();
                    }
                };
                addGroupsViewModel.RequestClose += onRequestClose;
                addGroupsView.ShowDialog();
                // Detached as soon as the modal dialog returns, so the handler never outlives this
                // one use.
                addGroupsViewModel.RequestClose -= onRequestClose;
            }
        }

        private void RemoveGroupFromSchedule(object obj)
        {
            var group = obj as Group;
            // As with turbines, an active schedule is required here, and the local list changes
            // only when the model's unlink returns true.
            if (group != null && mainModel.UnlinkDowntimeScheduleAndGroup(ActiveDowntimeSchedule.Id, group.Id))
            {
                Groups.Remove(group);
            }
        }
    }
}
