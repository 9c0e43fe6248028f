/*
 * Keeps an in-memory copy of one site's downtime schedules, turbines and groups as observable
 * collections. Six id-keyed dictionaries record the links among these entities in both directions.
 * LoadData must run first: it has the data adaptor load, copies the adaptor's entities, creates an
 * empty list for every known id, fills the forward link maps from the adaptor's id lists and then
 * derives the reverse maps from them. Each later submit, delete, link, unlink or settings save
 * calls the adaptor first and changes local collections only when that call returns true. Loaded
 * settings are also handed to Globals.Settings.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using log4net;
using Priredor.NortaRex.Client.Common.Controls;
using Priredor.NortaRex.Client.Common.Extensions;
using Priredor.NortaRex.DowntimeScheduler.Client.Data;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    /// <summary>
    /// Model for the MainController
    /// </summary>
    public class MainModel : IMainModel
    {
        /// <summary>
        /// Backing fields for the public properties. Each getter creates an empty collection on
        /// first read, and again after null has been assigned through its setter, so reading a
        /// property never yields null.
        /// </summary>
        private ObservableCollection<DowntimeSchedule> _schedules;
        private ObservableCollection<Turbine> _turbines;
        private ObservableCollection<Group> _groups;
        /// <summary>
        /// The six dictionaries form three inverse pairs: schedule id to turbines and turbine id to
        /// schedules, schedule id to groups and group id to schedules, and group id to turbines and
        /// turbine id to groups. The values are filled with the entity instances found in
        /// DowntimeSchedules, Turbines and Groups.
        /// </summary>
        private ObservableDictionary<int, ObservableCollection<Turbine>> _turbinesByDowntimeSchedule;
        private ObservableDictionary<int, ObservableCollection<Group>> _groupsByDowntimeSchedule;
        private ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> _downtimeSchedulesByTurbine;
        private ObservableDictionary<int, ObservableCollection<Group>> _groupsByTurbine;
        private ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> _downtimeSchedulesByGroup;
        private ObservableDictionary<int, ObservableCollection<Turbine>> _turbinesByGroup;
        /// <summary>
        /// Set from the adaptor by LoadData and LoadSettings. The field value is what gets handed
        /// on to Globals.Settings.
        /// </summary>
        private Entities.Settings _settings;

        /// <summary>
        /// Source and store for all data; every public operation calls it before touching any local
        /// collection.
        /// </summary>
        private readonly IDataAdaptor _dataAdaptor;

        private readonly ILog _log;

        /// <summary>
        /// Contains all downtime schedules at this site
        /// </summary>
        public ObservableCollection<DowntimeSchedule> DowntimeSchedules
        {
            get => _schedules ?? (_schedules = new ObservableCollection<DowntimeSchedule>());
            set => _schedules = value;
        }


        /// <summary>
        /// Contains all turbines at this site
        /// </summary>
        public ObservableCollection<Turbine> Turbines
        {
            get => _turbines ?? (_turbines = new ObservableCollection<Turbine>());
            set => _turbines = value;
        }

        /// <summary>
        /// Contains all groups at this site
        /// </summary>
        public ObservableCollection<Group> Groups
        {
            get => _groups ?? (_groups = new ObservableCollection<Group>());
            set => _groups = value;
        }

        /// <summary>
        /// Dictionary with a key of downtime schedule id and a value of the turbines assigned to that downtime schedule
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<Turbine>> TurbinesByDowntimeSchedule
        {
            get => _turbinesByDowntimeSchedule ?? (_turbinesByDowntimeSchedule =
                          new ObservableDictionary<int, ObservableCollection<Turbine>>());
            set => _turbinesByDowntimeSchedule = value;
        }

        /// <summary>
        /// Dictionary with a key of downtime schedule id and a value of the groups assigned to that downtime schedule
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<Group>> GroupsByDowntimeSchedule
        {
            get => _groupsByDowntimeSchedule ??
                   (_groupsByDowntimeSchedule = new ObservableDictionary<int, ObservableCollection<Group>>());
            set => _groupsByDowntimeSchedule = value;
        }
        /// <summary>
        /// Dictionary with a key of turbine id and a value of the downtime schedules assigned to that turbine
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> DowntimeSchedulesByTurbine
        {
            get => _downtimeSchedulesByTurbine ?? (_downtimeSchedulesByTurbine =
                          new ObservableDictionary<int, ObservableCollection<DowntimeSchedule>>());
            set => _downtimeSchedulesByTurbine = value;
        }

        /// <summary>
        /// Dictionary with a key of turbine id and a value of the groups assigned to that turbine
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<Group>> GroupsByTurbine
        {
            get => _groupsByTurbine ??
                   (_groupsByTurbine = new ObservableDictionary<int, ObservableCollection<Group>>());
            set => _groupsByTurbine = value;
        }

        /// <summary>
        /// Dictionary with a key of group id and a value of the downtime schedules assigned to that group
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<DowntimeSchedule>> DowntimeSchedulesByGroup
        {
            get => _downtimeSchedulesByGroup ?? (_downtimeSchedulesByGroup =
                          new ObservableDictionary<int, ObservableCollection<DowntimeSchedule>>());
            set => _downtimeSchedulesByGroup = value;
        }

        /// <summary>
        /// Dictionary with a key of group id and a value of the turbines assigned to that group
        /// </summary>
        public ObservableDictionary<int, ObservableCollection<Turbine>> TurbinesByGroup
        {
            get => _turbinesByGroup ??
                   (_turbinesByGroup = new ObservableDictionary<int, ObservableCollection<Turbine>>());
            set => _turbinesByGroup = value;
        }

        /// <summary>
        /// Current site settings. LoadData and LoadSettings replace the whole object, while
        /// SubmitSettings changes only UseCelsius on the object already held.
        /// </summary>
        public Entities.Settings Settings
        {
            get => _settings ?? (_settings = new Entities.Settings());
            set => _settings = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataAdaptor"></param>
        /// <param name="log"></param>
        public MainModel(IDataAdaptor dataAdaptor, ILog log)
        {
            _dataAdaptor = dataAdaptor;
            _log = log;
        }

        /// <summary>
        /// Gets the list of downtime schedules, Sets the collection of downtime schedules. 
        /// Get a dictionary of downtime schedules with the list of turbines associated with it, Sets the collection
        /// Gets the list of turbines for each downtime schedule, Sets the collection of turbines for each downtime schedule
        /// Get a dictionary of downtime schedules with the list of groups associated with it, Sets the collection
        /// Gets the list of groups for each downtime schedule, Sets the collection of groups for each downtime schedule
        /// </summary>
        public async Task LoadData()
        {
            // ConfigureAwait(false) lets the rest of this method continue on a thread-pool thread,
            // so the collection changes below may run off the caller's thread. Items are appended
            // to whatever the collections already hold, and nothing is cleared first.
            await _dataAdaptor.LoadData().ConfigureAwait(false);
            var tempSchedules = _dataAdaptor.DowntimeSchedules;
            // Each loaded schedule gets an empty turbine list and an empty group list under its
            // id. The link steps below only fill keys that already exist.
            if (tempSchedules != null)
            {
                foreach (var sched in tempSchedules)
                {
                    DowntimeSchedules.Add(sched);
                    TurbinesByDowntimeSchedule.Add(sched.Id, new ObservableCollection<Turbine>());
                    GroupsByDowntimeSchedule.Add(sched.Id, new ObservableCollection<Group>());
                }
            }

            // Same pattern for turbines: each one gets empty schedule and group lists keyed by its
            // id.
            var tempTurbines = _dataAdaptor.Turbines;
            if (tempTurbines != null)
            {
                foreach (var turbine in tempTurbines)
                {
                    Turbines.Add(turbine);
                    DowntimeSchedulesByTurbine.Add(turbine.Id, new ObservableCollection<DowntimeSchedule>());
                    GroupsByTurbine.Add(turbine.Id, new ObservableCollection<Group>());
                }
            }

            // Same pattern for groups: each one gets empty schedule and turbine lists keyed by its
            // id.
            var tempGroups = _dataAdaptor.Groups;
            if (tempGroups != null)
            {
                foreach (var group in tempGroups)
                {
                    Groups.Add(group);
                    DowntimeSchedulesByGroup.Add(group.Id, new ObservableCollection<DowntimeSchedule>());
                    TurbinesByGroup.Add(group.Id, new ObservableCollection<Turbine>());
                }
            }

            // The adaptor's map holds turbine ids per schedule id. Each id is swapped for the
            // Turbine instance already in Turbines, and ids with no match are dropped. Example:
            // {5: [1, 2, 99]} with turbines 1 and 2 loaded puts those two Turbine objects under
            // key 5, and 99 disappears.
            var tempTurbinesByDtSchedule = _dataAdaptor.TurbinesByDowntimeSchedule;
            if (tempTurbinesByDtSchedule != null)
            {
                foreach (var dt in tempTurbinesByDtSchedule)
                {
                    // FirstOrDefault scans Turbines once per id, so a repeated id in a source list
                    // yields a repeated entry.
                    var tempList = dt.Value.Select(turbineId => Turbines.FirstOrDefault(t => t.Id == turbineId))
                        .Where(tempTurbine => tempTurbine != null).ToList();
                    // Schedule ids that were not loaded have no key, so their turbine lists are
                    // skipped entirely.
                    if (TurbinesByDowntimeSchedule.ContainsKey(dt.Key))
                    {
                        TurbinesByDowntimeSchedule[dt.Key].AddRange(tempList);
                    }
                }
            }

            // Same translation for group ids per schedule: unknown group ids are dropped, and
            // schedules that were not loaded are skipped.
            var tempGroupsByDtSchedule = _dataAdaptor.GroupsByDowntimeSchedule;
            if (tempGroupsByDtSchedule != null)
            {
                foreach (var dt in tempGroupsByDtSchedule)
                {
                    var tempList = dt.Value.Select(groupId => Groups.FirstOrDefault(g => g.Id == groupId))
                        .Where(tempGroup => tempGroup != null).ToList();
                    if (GroupsByDowntimeSchedule.ContainsKey(dt.Key))
                    {
                        GroupsByDowntimeSchedule[dt.Key].AddRange(tempList);
                    }
                }
            }

            var tempTurbinesByGroup = _dataAdaptor.TurbinesByGroup;
            if (tempTurbinesByGroup != null)
            {
                foreach (var dt in tempTurbinesByGroup)
                {
                    var tempList = dt.Value.Select(turbineId => Turbines.FirstOrDefault(t => t.Id == turbineId))
                        .Where(tempTurbine => tempTurbine != null).ToList();
                    // Unlike the two maps above, a group id without a key is not skipped; it gets
                    // a new key holding its turbines. Example: {9: [3]} with no group 9 loaded
                    // creates TurbinesByGroup[9] = [turbine 3].
                    if (!TurbinesByGroup.ContainsKey(dt.Key))
                    {
                        TurbinesByGroup.Add(dt.Key, new ObservableCollection<Turbine>(tempList));
                    }
                    else
                    {
                        TurbinesByGroup[dt.Key].AddRange(tempList);
                    }
                }
            }

            //Create the downtime schedules by turbine dictionary
            foreach (var dt in TurbinesByDowntimeSchedule)
            {
                // Inverts the model's own schedule-to-turbines map. Each turbine listed under
                // schedule 5 gets schedule 5 appended to its list, and the else branch creates a
                // list for a turbine that has no key yet.
                foreach (var turbine in dt.Value)
                {
                    var tempDowntimeSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == dt.Key);
                    if (tempDowntimeSchedule != null)
                    {
                        if (DowntimeSchedulesByTurbine.ContainsKey(turbine.Id))
                        {
                            DowntimeSchedulesByTurbine[turbine.Id].Add(tempDowntimeSchedule);
                        }
                        else
                        {
                            DowntimeSchedulesByTurbine.Add(turbine.Id,
                                new ObservableCollection<DowntimeSchedule>{tempDowntimeSchedule});
                        }
                    }
                }
            }
            //Create the groups by turbine dictionary
            foreach (var grp in TurbinesByGroup)
            {
                // Inverts TurbinesByGroup into GroupsByTurbine. The group lookup skips keys for
                // groups that are not in Groups, so in the {9: [3]} example turbine 3 gets no
                // entry for group 9.
                foreach (var turbine in grp.Value)
                {
                    var tempGroup = Groups.FirstOrDefault(g => g.Id == grp.Key);
                    if (tempGroup != null)
                    {
                        if (GroupsByTurbine.ContainsKey(turbine.Id))
                        {
                            GroupsByTurbine[turbine.Id].Add(tempGroup);
                        }
                        else
                        {
                            GroupsByTurbine.Add(turbine.Id,
                                new ObservableCollection<Group>{tempGroup});
                        }
                    }
                }
            }
            //Create the downtime schedules by group dictionary
            if (tempGroupsByDtSchedule != null)
            {
                // Built from the adaptor's raw id map rather than the model's
                // GroupsByDowntimeSchedule. The pair is kept only when both the group id and the
                // schedule id match loaded entities. Example: {5: [4]} appends schedule 5 to
                // DowntimeSchedulesByGroup[4] when group 4 and schedule 5 both exist.
                foreach (var dt in tempGroupsByDtSchedule)
                {
                    foreach (var groupId in dt.Value)
                    {
                        var tempGroup = Groups.FirstOrDefault(g => g.Id == groupId);
                        if (tempGroup != null && DowntimeSchedules.Any(ds => ds.Id == dt.Key))
                        {
                            if (DowntimeSchedulesByGroup.ContainsKey(tempGroup.Id))
                            {
                                DowntimeSchedulesByGroup[tempGroup.Id].Add(DowntimeSchedules.FirstOrDefault(ds =>ds.Id == dt.Key));
                            }
                            else
                            {
                                DowntimeSchedulesByGroup.Add(tempGroup.Id,
                                    new ObservableCollection<DowntimeSchedule>{DowntimeSchedules.FirstOrDefault(ds => ds.Id == dt.Key)});
                            }
                        }
                    }
                }
            }

           

            // Settings is replaced by the adaptor's object, and the field's value is then handed
            // on to Globals.Settings.
            Settings = _dataAdaptor.Settings;
            Globals.Settings = _settings;
        }

        /// <summary>
        /// Calls the SubmitSchedule in the Data Adaptor
        /// </summary>
        /// <param name="downtimeSchedule"></param>
        /// <returns></returns>
        public bool SubmitSchedule(DowntimeSchedule downtimeSchedule)
        {
            // The adaptor reports success and passes back an id through the out parameter.
            var result = _dataAdaptor.SubmitSchedule(downtimeSchedule, out var newDowntimeScheduleId);
            if (result)
            {
                // A value of zero or less leaves the schedule's Id as it was. Example: a schedule
                // with Id 0 and an out value of 42 ends up with Id 42.
                if (newDowntimeScheduleId > 0)
                {
                    downtimeSchedule.Id = newDowntimeScheduleId;
                }

                // The match is by id, after any new id has been applied.
                var tempDowntimeSchedule = DowntimeSchedules.FirstOrDefault(s => s.Id == downtimeSchedule.Id);
                if (tempDowntimeSchedule != null)
                {
                    // Replacement keeps the schedule's position in the list. Only
                    // DowntimeSchedules changes here; the per-turbine and per-group lists keep the
                    // instances they already held.
                    var index = DowntimeSchedules.IndexOf(tempDowntimeSchedule);
                    DowntimeSchedules[index] = downtimeSchedule;
                }
                else
                {
                    // For a schedule not yet known, the empty turbine and group lists are keyed
                    // under its id before the schedule itself appears in DowntimeSchedules. In the
                    // example above, keys 42 are added to both maps.
                    TurbinesByDowntimeSchedule.Add(downtimeSchedule.Id, new ObservableCollection<Turbine>());
                    GroupsByDowntimeSchedule.Add(downtimeSchedule.Id, new ObservableCollection<Group>());
                    DowntimeSchedules.Add(downtimeSchedule);
                }
            }

            return result;
        }
        /// <summary>
        /// Calls the DeleteDowntimeSchedule in the Data Adaptor
        /// </summary>
        /// <param name="downtimeScheduleId"></param>
        /// <returns></returns>
        public bool DeleteDowntimeSchedule(int downtimeScheduleId)
        {
            // Local state changes only after the adaptor confirms the delete. If the id is not in
            // DowntimeSchedules, nothing local changes, but the adaptor's result is still
            // returned.
            var result = _dataAdaptor.DeleteDowntimeSchedule(downtimeScheduleId);
            if (result)
            {
                var downtimeSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId);
                if (downtimeSchedule != null)
                {
                    // The schedule's own forward keys go first. Then it is stripped from every
                    // turbine and group list that holds it, and finally it is removed from
                    // DowntimeSchedules.
                    if (TurbinesByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
                    {
                        TurbinesByDowntimeSchedule.Remove(downtimeSchedule.Id);
                    }

                    if (GroupsByDowntimeSchedule.ContainsKey(downtimeSchedule.Id))
                    {
                        GroupsByDowntimeSchedule.Remove(downtimeSchedule.Id);
                    }

                    // The Where filter runs lazily over the dictionary, but only the inner
                    // collections are altered, so the dictionary itself is not modified while it
                    // is being enumerated.
                    foreach (var keyValuePair in DowntimeSchedulesByTurbine.Where(keyValuePair =>
                        keyValuePair.Value.Contains(downtimeSchedule)))
                    {
                        keyValuePair.Value.Remove(downtimeSchedule);
                    }

                    foreach (var keyValuePair in DowntimeSchedulesByGroup.Where(keyValuePair =>
                        keyValuePair.Value.Contains(downtimeSchedule)))
                    {
                        keyValuePair.Value.Remove(downtimeSchedule);
                    }
                    DowntimeSchedules.Remove(downtimeSchedule);
                }
            }

            return result;
        }

        /// <summary>
        /// Calls the SubmitTurbine in the Data Adaptor
        /// </summary>
        /// <param name="turbine"></param>
        /// <returns></returns>
        public Task<bool> SubmitTurbine(Turbine turbine)
        {
            // The adaptor call runs on a thread-pool task. Every exception is logged and turned
            // into a false result, so the returned task never faults. Changes to Turbines go
            // through the calling thread's dispatcher.
            var dispatcher = Dispatcher.CurrentDispatcher;
            // The dispatcher is captured before the task exists because
            // Dispatcher.CurrentDispatcher, read on a pool thread, would return a dispatcher for
            // that thread instead of the caller's.
            var task = new Task<bool>(() =>
            {
                try
                {
                    var result = _dataAdaptor.SubmitTurbine(turbine);
                    if (result)
                    {
                        // Lookups in Turbines run on the pool thread, and only writes go through
                        // the dispatcher. The turbine keeps the Id it was given, since this
                        // adaptor call has no out id.
                        var tempTurbine = Turbines.FirstOrDefault(t => t.Id == turbine.Id);
                        if (tempTurbine != null)
                        {
                            // Example: an existing turbine with id 7 at index 2 gets
                            // Turbines[2].IsEnabled set from the submitted object. Invoke is
                            // synchronous, so the task finishes only after the dispatcher thread
                            // has applied the change. A caller on that thread should await the
                            // task rather than block on it.
                            var index = Turbines.IndexOf(tempTurbine);
                            // Only IsEnabled is copied onto the existing turbine; its other fields
                            // stay as they were.
                            dispatcher.Invoke(() => Turbines[index].IsEnabled = turbine.IsEnabled);
                        }
                        else
                        {
                            // A new turbine gets its empty schedule and group lists and joins
                            // Turbines within a single dispatcher call, with the lists keyed
                            // first.
                            dispatcher.Invoke(() =>
                            {
                                DowntimeSchedulesByTurbine.Add(turbine.Id, new ObservableCollection<DowntimeSchedule>());
                                GroupsByTurbine.Add(turbine.Id, new ObservableCollection<Group>());
                                Turbines.Add(turbine);
                            });
                        }
                    }
                    return result;
                }
                catch (System.Exception e)
                {
                    _log.Error("SubmitTurbine", e);
                    return false;
                }
            });
            // The task is already started when returned, so callers must not call Start on it
            // again.
            task.Start();
            return task;
        }
        /// <summary>
        /// Calls the SubmitGroup in the Data Adaptor
        /// </summary>
        /// <param name="group"></param>
        /// <returns></returns>
        public bool SubmitGroup(Group group)
        {
            // Same pattern as SubmitSchedule. A positive out id is written onto the group; for
            // example, Id 0 with an out value of 17 becomes 17. The group is then either swapped
            // in at its index or added after empty turbine and schedule lists are keyed under 17.
            var result = _dataAdaptor.SubmitGroup(group, out var newGroupId);
            if (result)
            {
                if (newGroupId > 0)
                {
                    group.Id = newGroupId;
                }

                var tempGroup = Groups.FirstOrDefault(g => g.Id == group.Id);
                if (tempGroup != null)
                {
                    var index = Groups.IndexOf(tempGroup);
                    Groups[index] = group;
                }
                else
                {
                    TurbinesByGroup.Add(group.Id, new ObservableCollection<Turbine>());
                    DowntimeSchedulesByGroup.Add(group.Id, new ObservableCollection<DowntimeSchedule>());
                    Groups.Add(group);
                }
            }

            return result;
        }
        /// <summary>
        /// Calls the DeleteGroup in the Data Adaptor
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool DeleteGroup(int groupId)
        {
            // Mirror of DeleteDowntimeSchedule for groups. Once the adaptor confirms, the group's
            // forward keys are dropped, the group is removed from every schedule and turbine list
            // that holds it, and then it is removed from Groups. An id not found locally leaves
            // local state untouched.
            var result = _dataAdaptor.DeleteGroup(groupId);
            if (result)
            {
                var group = Groups.FirstOrDefault(g => g.Id == groupId);
                if (group != null)
                {
                    if (DowntimeSchedulesByGroup.ContainsKey(groupId))
                    {
                        DowntimeSchedulesByGroup.Remove(groupId);
                    }

                    if (TurbinesByGroup.ContainsKey(groupId))
                    {
                        TurbinesByGroup.Remove(groupId);
                    }

                    foreach (var keyValuePair in GroupsByDowntimeSchedule.Where(keyValuePair =>
                        keyValuePair.Value.Contains(group)))
                    {
                        keyValuePair.Value.Remove(group);
                    }

                    foreach (var keyValuePair in GroupsByTurbine.Where(keyValuePair =>
                        keyValuePair.Value.Contains(group)))
                    {
                        keyValuePair.Value.Remove(group);
                    }
                    Groups.Remove(group);
                }
            }

            return result;
        }

        /// <summary>
        /// Calls the LinkDowntimeScheduleAndTurbine in the Data Adaptor
        /// </summary>
        /// <param name="downtimeScheduleId"></param>
        /// <param name="turbineId"></param>
        /// <returns></returns>
        public bool LinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            // After the adaptor confirms, both directions are updated: the turbine joins the
            // schedule's list and the schedule joins the turbine's list. The Contains checks stop
            // a repeated link from adding a second copy.
            var result = _dataAdaptor.LinkDowntimeScheduleAndTurbine(downtimeScheduleId, turbineId);
            if (result)
            {
                // If the schedule already has a key, the turbine is added only when it is loaded
                // and not already present. If the key is missing, a new list is created holding
                // the looked-up turbine.
                if (TurbinesByDowntimeSchedule.ContainsKey(downtimeScheduleId))
                {
                    var tempTurbine = Turbines.FirstOrDefault(t => t.Id == turbineId);
                    if (tempTurbine != null && !TurbinesByDowntimeSchedule[downtimeScheduleId].Contains(tempTurbine))
                    {
                        TurbinesByDowntimeSchedule[downtimeScheduleId].Add(tempTurbine);
                    }
                }
                else
                {
                    TurbinesByDowntimeSchedule.Add(downtimeScheduleId,
                        new ObservableCollection<Turbine> {Turbines.FirstOrDefault(t => t.Id == turbineId)});
                }

                // Reverse direction with the same rules, looking the schedule up in
                // DowntimeSchedules.
                if (DowntimeSchedulesByTurbine.ContainsKey(turbineId))
                {
                    var tempDtSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId);
                    if (tempDtSchedule != null &&
                        !DowntimeSchedulesByTurbine[turbineId].Contains(tempDtSchedule))
                    {
                        DowntimeSchedulesByTurbine[turbineId].Add(tempDtSchedule);
                    }
                }
                else
                {
                    DowntimeSchedulesByTurbine.Add(turbineId,
                        new ObservableCollection<DowntimeSchedule>
                            {DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId)});
                }
            }
            return result;
        }
        /// <summary>
        /// Calls the UnlinkDowntimeScheduleAndTurbine in the Data Adaptor
        /// </summary>
        /// <param name="downtimeScheduleId"></param>
        /// <param name="turbineId"></param>
        /// <returns></returns>
        public bool UnlinkDowntimeScheduleAndTurbine(int downtimeScheduleId, int turbineId)
        {
            // Removes the pair from both directions. A missing key, an unknown entity or a pair
            // that was never linked leaves that side unchanged, and emptied lists stay under their
            // key.
            var result = _dataAdaptor.UnlinkDowntimeScheduleAndTurbine(downtimeScheduleId, turbineId);
            if (result)
            {
                if (TurbinesByDowntimeSchedule.ContainsKey(downtimeScheduleId))
                {
                    var tempTurbine = Turbines.FirstOrDefault(t => t.Id == turbineId);
                    if (tempTurbine != null && TurbinesByDowntimeSchedule[downtimeScheduleId].Contains(tempTurbine))
                    {
                        TurbinesByDowntimeSchedule[downtimeScheduleId].Remove(tempTurbine);
                    }
                }

                if (DowntimeSchedulesByTurbine.ContainsKey(turbineId))
                {
                    var tempDtSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId);
                    if (tempDtSchedule != null && DowntimeSchedulesByTurbine[turbineId].Contains(tempDtSchedule))
                    {
                        DowntimeSchedulesByTurbine[turbineId].Remove(tempDtSchedule);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Calls the LinkDowntimeScheduleAndGroup in the Data Adaptor
        /// </summary>
        /// <param name="downtimeScheduleId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool LinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            // Same two-sided update as LinkDowntimeScheduleAndTurbine, applied to
            // GroupsByDowntimeSchedule and DowntimeSchedulesByGroup with the same duplicate
            // checks.
            var result = _dataAdaptor.LinkDowntimeScheduleAndGroup(downtimeScheduleId, groupId);
            if (result)
            {
                if (GroupsByDowntimeSchedule.ContainsKey(downtimeScheduleId))
                {
                    var tempGroup = Groups.FirstOrDefault(g => g.Id == groupId);
                    if (tempGroup != null && !GroupsByDowntimeSchedule[downtimeScheduleId].Contains(tempGroup))
                    {
                        GroupsByDowntimeSchedule[downtimeScheduleId].Add(tempGroup);
                    }
                }
                else
                {
                    GroupsByDowntimeSchedule.Add(downtimeScheduleId,
                        new ObservableCollection<Group> {Groups.FirstOrDefault(g => g.Id == groupId)});
                }

                if (DowntimeSchedulesByGroup.ContainsKey(groupId))
                {
                    var tempDtSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId);
                    if (tempDtSchedule != null &&
                        !DowntimeSchedulesByGroup[groupId].Contains(tempDtSchedule))
                    {
                        DowntimeSchedulesByGroup[groupId].Add(tempDtSchedule);
                    }
                }
                else
                {
                    DowntimeSchedulesByGroup.Add(groupId,
                        new ObservableCollection<DowntimeSchedule>
                            {DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId)});
                }
            }
            return result;
        }
        /// <summary>
        /// Calls the UnlinkDowntimeScheduleAndGroup in the Data Adaptor
        /// </summary>
        /// <param name="downtimeScheduleId"></param>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public bool UnlinkDowntimeScheduleAndGroup(int downtimeScheduleId, int groupId)
        {
            // Same rules as UnlinkDowntimeScheduleAndTurbine for the schedule and group pair; each
            // side is changed only if its key exists and holds the entity.
            var result = _dataAdaptor.UnlinkDowntimeScheduleAndGroup(downtimeScheduleId, groupId);
            if (result)
            {
                if (GroupsByDowntimeSchedule.ContainsKey(downtimeScheduleId))
                {
                    var tempGroup = Groups.FirstOrDefault(g => g.Id == groupId);
                    if (tempGroup != null && GroupsByDowntimeSchedule[downtimeScheduleId].Contains(tempGroup))
                    {
                        GroupsByDowntimeSchedule[downtimeScheduleId].Remove(tempGroup);
                    }
                }

                if (DowntimeSchedulesByGroup.ContainsKey(groupId))
                {
                    var tempDtSchedule = DowntimeSchedules.FirstOrDefault(ds => ds.Id == downtimeScheduleId);
                    if (tempDtSchedule != null && DowntimeSchedulesByGroup[groupId].Contains(tempDtSchedule))
                    {
                        DowntimeSchedulesByGroup[groupId].Remove(tempDtSchedule);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Calls the LinkGroupAndTurbine in the Data Adaptor
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="turbineId"></param>
        /// <returns></returns>
        public bool LinkGroupAndTurbine(int groupId, int turbineId)
        {
            // Same two-sided update for a group and a turbine, touching TurbinesByGroup and
            // GroupsByTurbine, with Contains checks against duplicates.
            var result = _dataAdaptor.LinkGroupAndTurbine(groupId, turbineId);
            if (result)
            {
                if (TurbinesByGroup.ContainsKey(groupId))
                {
                    var tempTurbine = Turbines.FirstOrDefault(t => t.Id == turbineId);
                    if (tempTurbine != null && !TurbinesByGroup[groupId].Contains(tempTurbine))
                    {
                        TurbinesByGroup[groupId].Add(tempTurbine);
                    }
                }
                else
                {
                    TurbinesByGroup.Add(groupId,
                        new ObservableCollection<Turbine> {Turbines.FirstOrDefault(t => t.Id == turbineId)});
                }

                if (GroupsByTurbine.ContainsKey(turbineId))
                {
                    var tempGroup = Groups.FirstOrDefault(g => g.Id == groupId);
                    if (tempGroup != null && !GroupsByTurbine[turbineId].Contains(tempGroup))
                    {
                        GroupsByTurbine[turbineId].Add(tempGroup);
                    }
                }
                else
                {
                    GroupsByTurbine.Add(turbineId,
                        new ObservableCollection<Group> {Groups.FirstOrDefault(g => g.Id == groupId)});
                }
            }
            return result;
        }
        /// <summary>
        /// Calls the UnlinkGroupAndTurbine in the Data Adaptor
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="turbineId"></param>
        /// <returns></returns>
        public bool UnlinkGroupAndTurbine(int groupId, int turbineId)
        {
            // Removes the group and turbine link from both maps under the same no-op rules as the
            // other unlink methods.
            var result = _dataAdaptor.UnlinkGroupAndTurbine(groupId, turbineId);
            if (result)
            {
                if (TurbinesByGroup.ContainsKey(groupId))
                {
                    var tempTurbine = Turbines.FirstOrDefault(t => t.Id == turbineId);
                    if (tempTurbine != null && TurbinesByGroup[groupId].Contains(tempTurbine))
                    {
                        TurbinesByGroup[groupId].Remove(tempTurbine);
                    }
                }

                if (GroupsByTurbine.ContainsKey(turbineId))
                {
                    var tempGroup = Groups.FirstOrDefault(g => g.Id == groupId);
                    if (tempGroup != null && GroupsByTurbine[turbineId].Contains(tempGroup))
                    {
                        GroupsByTurbine[turbineId].Remove(tempGroup);
                    }
                }
            }

            return result;
        }

        public bool SubmitSettings(Entities.Settings updatedSettings)
        {
            // After a successful save, only UseCelsius is copied, and onto the existing Settings
            // object rather than replacing it. The Settings getter supplies a default object if
            // none was loaded yet.
            var result = _dataAdaptor.SubmitSettings(updatedSettings);
            if(result)
                Settings.UseCelsius = updatedSettings.UseCelsius;
            return result;
        }

        /// <summary>
        /// Calls the LoadSettings in the Data Adaptor
        /// </summary>

        public Entities.Settings LoadSettings()
        {
            // Rereads the adaptor's Settings without calling the adaptor's LoadData, so it
            // reflects whatever the adaptor currently holds. It is handed to Globals.Settings as
            // in LoadData, and the returned value comes from the getter, which never returns null.
            Settings = _dataAdaptor.Settings;
            Globals.Settings = _settings;
            return Settings;
        }
    }
}
