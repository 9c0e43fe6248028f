/*
 * A view model for a turbine list. It copies the model's turbines into a sorted local list, tracks
 * one active turbine, and shows the downtime schedules and groups linked to that turbine.
 * Selecting a turbine moves the change subscriptions from the old turbine's related collections to
 * the new one's and reloads both lists, so later link changes in the model reach DowntimeSchedules
 * and Groups through the change handlers. Commands open modal dialogs backed by shared view
 * models. When a dialog closes with confirmation, its checked items are compared with the current
 * lists and the model is asked to link or unlink. Init does its work only on the first call.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines
{
	internal class MainTurbinesViewModel : BaseViewModel, IMainTurbinesViewModel
	{
		#region PROPERTIES
		public ObservableCollection<Turbine> Turbines { 
			get {
				// The collection is created on first read, so a view can bind to it before Init
				// has filled it.
				return this.turbines ?? (this.turbines = new ObservableCollection<Turbine>());
			}
			set { this.turbines = value; }
		}

		public Turbine ActiveTurbine {
			get 
			{
				return this.activeTurbine;
			}

			set
			{
				// Unsubscribe from the old turbine first; otherwise its schedule and group changes
				// would keep flowing into the lists shown for the new turbine.
				if (this.activeTurbine != null)
					this.UnobserveRelatedItemChanges(this.activeTurbine);

				this.activeTurbine = value;
				// Subscribing only happens if the model already has a collection for this turbine
				// id. A turbine with no entry at selection time gets no live updates until it is
				// selected again.
				if (this.activeTurbine != null)
					this.ObserveRelatedItemChanges(this.activeTurbine);

				this.OnPropertyChanged("ActiveTurbine");
				// The lists are rebuilt from the model for the new turbine; when the value is null
				// both end up empty.
				this.GetRelatedItems();
			}
		}

		public ObservableCollection<DowntimeSchedule> DowntimeSchedules {
			get {
				return this.downtimeSchedules ?? (this.downtimeSchedules = new ObservableCollection<DowntimeSchedule>());
			}
			set { this.downtimeSchedules = value; }
		}

		public ObservableCollection<Group> Groups {
			get {
				return this.groups ?? (this.groups = new ObservableCollection<Group>());
			}
			set { this.groups = value; }
		}
		public IRelayCommand SetActiveTurbineCommand { get; set; }
		public IRelayCommand EditTurbineCommand { get; set; }
		public IRelayCommand AddTurbineToDowntimeSchedulesCommand { get; set; }
		public IRelayCommand RemoveTurbineFromDowntimeScheduleCommand { get; set; }
		public IRelayCommand AddTurbineToGroupsCommand { get; set; }
		public IRelayCommand RemoveTurbineFromGroupCommand { get; set; }

		public MainViewModel Parent { get; set; }
		#endregion
		#region CONSTRUCTOR
		public MainTurbinesViewModel(IMainModel mainModel,
			ITurbineViewModel turbineViewModel,
			IAddDowntimeSchedulesViewModel addDowntimeSchedulesViewModel,
			IAddGroupsViewModel addGroupsViewModel) {
			this.mainModel = mainModel;
			this.turbineViewModel = turbineViewModel;
			this.addDowntimeSchedulesViewModel = addDowntimeSchedulesViewModel;
			this.addGroupsViewModel = addGroupsViewModel;

			// A null command parameter clears the selection, which also empties the related lists.
			SetActiveTurbineCommand = new RelayCommand( turbine => this.ActiveTurbine = (Turbine) turbine  );
			EditTurbineCommand = new RelayCommand(EditTurbine);
			AddTurbineToDowntimeSchedulesCommand = new RelayCommand(AddTurbineToDowntimeSchedules);
			RemoveTurbineFromDowntimeScheduleCommand = new RelayCommand(RemoveTurbineFromDowntimeSchedule);
			AddTurbineToGroupsCommand = new RelayCommand(AddTurbineToGroups);
			RemoveTurbineFromGroupCommand = new RelayCommand(RemoveTurbineFromGroup);
		}
		#endregion

		#region METHODS
		public override void Init ()
		{
			base.Init();
			// The guard keeps a repeated Init from refilling the list and from attaching the
			// model's CollectionChanged handler a second time.
			if (!this._isInitialized)
			{
				if (this.mainModel.Turbines.Any())
				{
					this.Turbines.Clear();
					foreach (var turbine in this.mainModel.Turbines)
						this.Turbines.Add(turbine);

					// Sorting before picking index 0 makes the first turbine in sort order the
					// initial selection.
					Turbines.Sort();

					this.ActiveTurbine = this.Turbines[0];
				}
				else
					this.ActiveTurbine = null;

				// This is attached after the initial copy, so only later additions and removals in
				// the model are mirrored.
				this.mainModel.Turbines.CollectionChanged += TurbinesOnCollectionChanged;
				this._isInitialized = true;
			}
		}
		/// <summary>
		/// Removed turbines are matched by Id rather than by reference. Every added turbine is made
		/// active in turn, so if one event adds A and then B, B ends up active. The list is
		/// re-sorted after every change.
		/// </summary>
		private void TurbinesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (notifyCollectionChangedEventArgs.OldItems != null)
			{
				foreach (var turbine in notifyCollectionChangedEventArgs.OldItems.OfType<Turbine>())
					this.Turbines.RemoveByMatch(t => t.Id == turbine.Id);
			}

			if (notifyCollectionChangedEventArgs.NewItems != null)
			{
				foreach (var turbine in notifyCollectionChangedEventArgs.NewItems.OfType<Turbine>())
				{
					this.Turbines.Add(turbine);
					this.ActiveTurbine = turbine;
				}
			}

			this.Turbines.Sort();
		}
		private void GetRelatedItems()
		{
			// Get related downtime schedules.
			this.DowntimeSchedules.Clear();
			// A turbine with no entry in the model's map gets an empty list rather than an error.
			if (this.ActiveTurbine != null && this.mainModel.DowntimeSchedulesByTurbine.ContainsKey(this.ActiveTurbine.Id))
			{
				foreach (var downtimeSchedule in this.mainModel.DowntimeSchedulesByTurbine[this.ActiveTurbine.Id])
				{
					this.DowntimeSchedules.Add(downtimeSchedule);
				}
			}

			// Get related groups.
			this.Groups.Clear();
			if (this.ActiveTurbine != null && this.mainModel.GroupsByTurbine.ContainsKey(this.ActiveTurbine.Id))
			{
				foreach (var group in this.mainModel.GroupsByTurbine[this.ActiveTurbine.Id])
				{
					this.Groups.Add(group);
				}
			}
		}

		private void UnobserveRelatedItemChanges(Turbine turbine)
		{
			if (this.mainModel.DowntimeSchedulesByTurbine.ContainsKey(turbine.Id))
				this.mainModel.DowntimeSchedulesByTurbine[turbine.Id].CollectionChanged -= DowntimeSchedulesByTurbineOnCollectionChanged;

			if (this.mainModel.GroupsByTurbine.ContainsKey(turbine.Id))
				this.mainModel.GroupsByTurbine[turbine.Id].CollectionChanged -= GroupsByTurbineOnCollectionChanged;
		}

		private void ObserveRelatedItemChanges(Turbine turbine)
		{
			if (this.mainModel.DowntimeSchedulesByTurbine.ContainsKey(turbine.Id))
				this.mainModel.DowntimeSchedulesByTurbine[turbine.Id].CollectionChanged += DowntimeSchedulesByTurbineOnCollectionChanged;

			if (this.mainModel.GroupsByTurbine.ContainsKey(turbine.Id))
				this.mainModel.GroupsByTurbine[turbine.Id].CollectionChanged += GroupsByTurbineOnCollectionChanged;
		}

		/// <summary>
		/// Applies only the delta raised by the model's per-turbine collection, keeping the local
		/// list in step without a full reload.
		/// </summary>
		private void DowntimeSchedulesByTurbineOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (notifyCollectionChangedEventArgs.OldItems != null)
				foreach (DowntimeSchedule downtimeSchedule in notifyCollectionChangedEventArgs.OldItems)
					this.DowntimeSchedules.Remove(downtimeSchedule);

			if (notifyCollectionChangedEventArgs.NewItems != null)
				foreach (DowntimeSchedule downtimeSchedule in notifyCollectionChangedEventArgs.NewItems)
					this.DowntimeSchedules.Add(downtimeSchedule);
		}

		private void GroupsByTurbineOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (notifyCollectionChangedEventArgs.OldItems != null)
				foreach (Group group in notifyCollectionChangedEventArgs.OldItems)
					this.Groups.Remove(group);

			if (notifyCollectionChangedEventArgs.NewItems != null)
				foreach (Group group in notifyCollectionChangedEventArgs.NewItems)
					this.Groups.Add(group);
		}
		#endregion

		#region Command methods
		/// <summary>
		/// The shared turbine view model is reinitialised before the turbine is assigned.
		/// ShowDialog blocks until the window closes, and nothing is done with its result here.
		/// </summary>
		private void EditTurbine(object obj)
		{
			var turbine = obj as Turbine;
			if (turbine != null)
			{
				var turbineView = new TurbineView {DataContext = this.turbineViewModel};

				this.turbineViewModel.Init();
				this.turbineViewModel.Turbine = turbine;

				turbineView.ShowDialog();
			}
		}

		private void AddTurbineToDowntimeSchedules(object obj)
		{
			if (this.ActiveTurbine != null)
			{
				var addDowntimeSchedulesView = new AddDowntimeSchedulesView{DataContext = this.addDowntimeSchedulesViewModel};

				this.addDowntimeSchedulesViewModel.Init();
				// The dialog view model is told which turbine it is editing links for after Init,
				// so Init cannot clear that assignment.
				this.addDowntimeSchedulesViewModel.Turbine = this.ActiveTurbine;
				// The dialog view model is shared, so the handler listens only while this dialog
				// is open.
				EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
				{
					// Only a close whose Args converts to true applies changes; a null Args counts
					// as false, so the links stay as they were.
					if (arguments != null && Convert.ToBoolean(arguments.Args))
					{
						// Each presenter is compared with the current list. If it is checked and
						// not yet shown, it is linked; if it is unchecked and shown, it is
						// unlinked. For example, unchecking a schedule that is already linked
						// calls Unlink for it, while an already-linked schedule that stays checked
						// causes no call.
						foreach (var downtimeSchedulePresenter in this.addDowntimeSchedulesViewModel.DowntimeSchedulePresenters)
						{
							if (downtimeSchedulePresenter.IsChecked)
							{
								if (!this.DowntimeSchedules.Contains(downtimeSchedulePresenter.DowntimeSchedule))
									this.mainModel.LinkDowntimeScheduleAndTurbine(downtimeSchedulePresenter.DowntimeSchedule.Id, this.ActiveTurbine.Id);
							}
							else
							{
								if (this.DowntimeSchedules.Contains(downtimeSchedulePresenter.DowntimeSchedule))
									this.mainModel.UnlinkDowntimeScheduleAndTurbine(downtimeSchedulePresenter.DowntimeSchedule.Id, this.ActiveTurbine.Id);
							}
						}

						// The list is re-sorted once after all the link changes rather than after
						// each one.
						this.DowntimeSchedules.Sort();
					}
				};
				this.addDowntimeSchedulesViewModel.RequestClose += onRequestClose;
				addDowntimeSchedulesView.ShowDialog();
				// The handler is detached after the dialog returns, so the next use of the shared
				// view model cannot run this closure again.
				this.addDowntimeSchedulesViewModel.RequestClose -= onRequestClose;
			}
		}

		private void RemoveTurbineFromDowntimeSchedule(object obj)
		{
			var downtimeSchedule = obj as DowntimeSchedule;
			if (downtimeSchedule != null)
				this.mainModel.UnlinkDowntimeScheduleAndTurbine(downtimeSchedule.Id, this.ActiveTurbine.Id);
		}

		/// <summary>
		/// Works the same way as AddTurbineToDowntimeSchedules, but for groups and the groups
		/// dialog.
		/// </summary>
		private void AddTurbineToGroups(object obj)
		{
			if (this.ActiveTurbine != null)
			{
				var addGroupsView = new AddGroupsView { DataContext = this.addGroupsViewModel };

				this.addGroupsViewModel.Init();
				this.addGroupsViewModel.Turbine = this.ActiveTurbine;
				EventHandler<RequestCloseEventArguments> onRequestClose = (sender, arguments) =>
				{
					if (arguments != null && Convert.ToBoolean(arguments.Args))
					{
						foreach (var groupPresenter in this.addGroupsViewModel.GroupPresenters)
						{
							if (groupPresenter.IsChecked)
							{
								if (!this.Groups.Contains(groupPresenter.Group))
									this.mainModel.LinkGroupAndTurbine(groupPresenter.Group.Id, this.ActiveTurbine.Id);
							}
							else
							{
								if (this.Groups.Contains(groupPresenter.Group))
									this.mainModel.UnlinkGroupAndTurbine(groupPresenter.Group.Id, this.ActiveTurbine.Id);
							}
						}

						// Keeps the group list in sort order after the links have been applied.
						this.Groups.Sort();
					}
				};

				this.addGroupsViewModel.RequestClose += onRequestClose;
				addGroupsView.ShowDialog();
				this.addGroupsViewModel.RequestClose -= onRequestClose;
			}
		}

		private void RemoveTurbineFromGroup(object obj)
		{
			var group = obj as Group;
			if (group != null)
				this.mainModel.UnlinkGroupAndTurbine(group.Id, this.ActiveTurbine.Id);
		}
		#endregion

		#region Fields
		private ObservableCollection<Turbine> turbines;
		private Turbine activeTurbine;
		private ObservableCollection<DowntimeSchedule> downtimeSchedules;
		private ObservableCollection<Group> groups;

		/// <summary>
		/// The main model holds the turbines and the link maps. This class reads them and asks the
		/// model to link or unlink, and never edits the maps itself.
		/// </summary>
		private readonly IMainModel mainModel;
		private readonly ITurbineViewModel turbineViewModel;
		private readonly IAddDowntimeSchedulesViewModel addDowntimeSchedulesViewModel;
		private readonly IAddGroupsViewModel addGroupsViewModel;
		/// <summary>
		/// This is set once at the end of the first Init.
		/// </summary>
		private bool _isInitialized;
		#endregion
	}
}
