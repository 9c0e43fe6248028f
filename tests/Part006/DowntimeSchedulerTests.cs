/*
 * Integration tests of the downtime scheduler client against a SqlStandIn database seeded from a
 * sectioned text file. DowntimeSchedulerDatabase is an xUnit class fixture built once for the
 * class, so all tests share one database and see what earlier tests stored. Start sets the static
 * Globals connection string and user id, then builds the Autofac container as the application
 * does. Load resolves IMainModel and waits for LoadData. Reload does both with a fresh container,
 * so its model shows only what reached the database. Tests drive view models and their commands,
 * then compare the model's lookup maps and reloaded data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autofac;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client;
using Priredor.NortaRex.DowntimeScheduler.Client.Entities;
using Priredor.NortaRex.DowntimeScheduler.Client.Views;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups;
using Suite.Tests.Common;
using Xunit;

namespace Suite.Tests.Part006
{
    /// <summary>
    /// The SQL Server stand-in with a park of three units, one schedule and one group linked to them.
    /// The user's preferences file, which the program writes, is put back as it was at the end.
    /// </summary>
    public sealed class DowntimeSchedulerDatabase : IDisposable
    {
        /// <summary>
        /// Holds the seed file; Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "part006-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Bytes of the preferences file from before the tests, or null if there was none; Dispose
        /// writes them back.
        /// </summary>
        private readonly byte[] preferences;
        /// <summary>
        /// A field initializer runs before the constructor body, so this records whether the folder
        /// existed before anything here ran; the static PreferencesFile is already set by then.
        /// </summary>
        private readonly bool preferencesFolderExisted = Directory.Exists(Path.GetDirectoryName(PreferencesFile));

        /// <summary>
        /// Dispose restores this file and the settings test reads it, so it must be the path where
        /// the program writes its preferences.
        /// </summary>
        public static readonly string PreferencesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            @"Priredor\NortaRex Downtime Scheduler\", "Preferences.json");

        public SqlStandIn StandIn { get; private set; }

        public DowntimeSchedulerDatabase()
        {
            preferences = File.Exists(PreferencesFile) ? File.ReadAllBytes(PreferencesFile) : null;
            Directory.CreateDirectory(folder);
            var data = Path.Combine(folder, "park.txt");
            // Each section starts with a [table] line, then a header of name:type columns split by
            // |, then rows. Booleans are 1 or 0, and empty fields test defaults: unit 3 has no
            // type and the schedule has no rain delay. The link rows tie schedule 1 to unit 1 and
            // to group 1, and group 1 to unit 2.
            File.WriteAllLines(data, new[]
            {
                "[BMParkUnit]",
                "ParkUnitId:int|ParkUnitTitle:string|ParkUnitSerialNumber:string|UnitTypeTitle:string|ParkUnitBMEnabled:bool",
                "1|WTG 01|10001|V90|1",
                "2|WTG 02|10002|V90|1",
                "3|WTG 03|10003||0",
                "[BMSchedule]",
                "BMScheduleId:int|BMScheduleName:string|BMScheduleDescription:string|BMScheduleEnabled:bool|BMScheduleStart:datetime|BMScheduleEnd:datetime|BMScheduleReccuring:bool|SunsetOffset:int|SunriseOffset:int|MaxStopWindSpeed:double|MinStartWindSpeed:double|MaxStartAmbientTemp:double|MinStopAmbientTemp:double|RainSensorEnabled:int|RainTransitionDelay:int",
                "1|Bat season|Nights in summer|1|2026-05-01|2026-09-30|1|30|-30|5.5|6|10|12|1|",
                "[BMGroup]",
                "BMGroupId:int|BMGroupName:string|BMGroupDescription:string|Enabled:bool",
                "1|North row|Along the ridge|1",
                "[BMParkUnitSchedule]",
                "BMScheduleId:int|ParkUnitId:int",
                "1|1",
                "[BMParkUnitGroupSchedule]",
                "BMScheduleId:int|BMGroupId:int",
                "1|1",
                "[BMParkUnitGroup]",
                "BMGroupId:int|ParkUnitId:int",
                "1|2",
            });
            // Port 20600 serves the seeded database to all tests in the class.
            StandIn = new SqlStandIn(20600, data);
        }

        public void Dispose()
        {
            // The server goes first, then the seed folder, then the preferences. A saved file is
            // written back; if the folder did not exist before, the whole folder is removed;
            // otherwise only a file the tests made is deleted.
            StandIn.Dispose();
            Directory.Delete(folder, true);
            if (preferences != null)
                File.WriteAllBytes(PreferencesFile, preferences);
            else if (!preferencesFolderExisted)
                Directory.Delete(Path.GetDirectoryName(PreferencesFile), true);
            else if (File.Exists(PreferencesFile))
                File.Delete(PreferencesFile);
        }
    }

    public class DowntimeSchedulerTests : IClassFixture<DowntimeSchedulerDatabase>
    {
        private readonly DowntimeSchedulerDatabase database;

        /// <summary>
        /// xUnit passes the same fixture instance to each test of the class, so database changes
        /// carry over from test to test.
        /// </summary>
        public DowntimeSchedulerTests(DowntimeSchedulerDatabase database)
        {
            this.database = database;
        }

        /// <summary>
        /// The container as App builds it, for the session's database and user.
        /// </summary>
        private IContainer Start()
        {
            // Globals are static, so each Start sets them again before the container is built.
            Globals.ConnectionString = database.StandIn.ConnectionString();
            Globals.TORBEVIKUserId = 42;

            return AppStarter.BuildContainer();
        }

        private IMainModel Load(IContainer container)
        {
            var mainModel = container.Resolve<IMainModel>();
            // Wait blocks until loading ends; a failure surfaces as an AggregateException.
            mainModel.LoadData().Wait();
            return mainModel;
        }

        private IMainModel Reload()
        {
            // A new container and model read the database afresh, so they reflect stored data, not
            // an older model's memory.
            return Load(Start());
        }

        private static IEnumerable<int> Ids<T>(IEnumerable<T> items, Func<T, int> id)
        {
            // Sorts the ids, so comparisons do not depend on the order the model returns.
            return items.Select(id).OrderBy(i => i);
        }

        [Fact]
        public void LoadData_FillsSchedulesTurbinesGroupsAndLinkMaps()
        {
            var mainModel = Reload();

            var schedule = mainModel.DowntimeSchedules.Single(s => s.Id == 1);
            Assert.Equal("Bat season", schedule.Name);
            // The seed's end value has no time part, so it loads as midnight.
            Assert.Equal(new DateTime(2026, 9, 30), schedule.EndDate);
            Assert.True(schedule.IsRecurring && schedule.IsRainSensorEnabled);
            Assert.Equal(-30, schedule.SunriseOffset);
            Assert.Equal(5.5, schedule.MaxStopWindSpeed);
            // The empty rain delay field loads as 0.
            Assert.Equal(0, schedule.RainTransitionDelay);

            var turbine3 = mainModel.Turbines.Single(t => t.Id == 3);
            Assert.Equal("WTG 03", turbine3.Name);
            // The serial number is stored as text and read as a number.
            Assert.Equal(10003, turbine3.SerialNumber);
            // An empty type title is shown as "-".
            Assert.Equal("-", turbine3.Type);
            Assert.False(turbine3.IsEnabled);
            Assert.Equal("Along the ridge", mainModel.Groups.Single(g => g.Id == 1).Description);

            // The six maps cover the three link tables in both directions: schedule 1 with unit 1
            // and group 1, and group 1 with unit 2.
            Assert.Equal(new[] { 1 }, Ids(mainModel.TurbinesByDowntimeSchedule[1], t => t.Id));
            Assert.Equal(new[] { 1 }, Ids(mainModel.GroupsByDowntimeSchedule[1], g => g.Id));
            Assert.Equal(new[] { 2 }, Ids(mainModel.TurbinesByGroup[1], t => t.Id));
            Assert.Equal(new[] { 1 }, Ids(mainModel.DowntimeSchedulesByTurbine[1], s => s.Id));
            Assert.Equal(new[] { 1 }, Ids(mainModel.GroupsByTurbine[2], g => g.Id));
            Assert.Equal(new[] { 1 }, Ids(mainModel.DowntimeSchedulesByGroup[1], s => s.Id));
            // Unit 3 has no links yet still has an entry, an empty one.
            Assert.Empty(mainModel.DowntimeSchedulesByTurbine[3]);
            // The model's settings are the same object as Globals.Settings.
            Assert.Same(mainModel.Settings, Globals.Settings);
        }

        [Fact]
        public void Schedule_SubmitInsertsThenUpdates_LinksFollowTheActiveSchedule_DeleteRemovesItsLinks()
        {
            var container = Start();
            var mainModel = Load(container);
            var mainViewModel = (MainViewModel)container.Resolve<IMainViewModel>();
            mainViewModel.Init();
            // Tab 0 holds the schedules view; tab 1 holds the groups view used in the group test.
            var schedules = (IMainSchedulesViewModel)mainViewModel.TabItems[0].Content;

            var editor = container.Resolve<IDowntimeScheduleViewModel>();
            // Init gives the editor a new schedule with Id 0 and a start date, from which the end
            // date below is set.
            editor.Init();
            var vm = (DowntimeScheduleViewModel)editor;
            vm.DowntimeSchedule.Name = "Migration";
            vm.DowntimeSchedule.EndDate = vm.DowntimeSchedule.StartDate.AddDays(10);
            // Speeds and the start temperature are entered as text and the stop temperature as a
            // number. The values keep the rules: stop wind 4 is below start wind 7.5, and stop
            // temperature 9 is above start temperature 8.
            vm.MaxStopWindSpeed = "4";
            vm.MinStartWindSpeed = "7.5";
            vm.MaxStartAmbientTemperature = "8";
            vm.MinStopAmbientTemperature = 9;
            vm.SubmitScheduleCommand.Execute(null);

            var created = vm.DowntimeSchedule;
            // The insert assigns an id above the seeded 1.
            Assert.True(created.Id > 1);
            // MessageText holds the message key.
            Assert.Equal("ScheduleSuccessFullySaved_Message", vm.MessageText);
            object closedWith = null;
            // Attached before confirming: the first message command closes the editor with the
            // saved schedule and makes it the active schedule of the tab.
            editor.RequestClose += (sender, arguments) => closedWith = arguments.Args;
            vm.MessageCommand1.Execute(null);
            Assert.Same(created, closedWith);
            Assert.Same(created, schedules.ActiveDowntimeSchedule);

            // The schedule now has an id, so this submit updates its row; the reload later reads
            // 8.
            vm.DowntimeSchedule = created;
            vm.MinStartWindSpeed = "8";
            vm.SubmitScheduleCommand.Execute(null);

            // Links go through the model, and the schedules tab shows the active schedule's
            // turbines and groups.
            Assert.True(mainModel.LinkDowntimeScheduleAndTurbine(created.Id, 2));
            Assert.True(mainModel.LinkDowntimeScheduleAndTurbine(created.Id, 3));
            Assert.True(mainModel.LinkDowntimeScheduleAndGroup(created.Id, 1));
            Assert.Equal(new[] { 2, 3 }, Ids(schedules.Turbines, t => t.Id));
            Assert.Equal(new[] { 1 }, Ids(schedules.Groups, g => g.Id));
            // Removing unit 3 and group 1 here leaves only unit 2 and no groups after reload.
            schedules.RemoveTurbineFromDowntimeScheduleCommand.Execute(mainModel.Turbines.Single(t => t.Id == 3));
            schedules.RemoveGroupFromDowntimeScheduleCommand.Execute(mainModel.Groups.Single(g => g.Id == 1));

            var reloaded = Reload();
            var stored = reloaded.DowntimeSchedules.Single(s => s.Id == created.Id);
            Assert.Equal("Migration", stored.Name);
            Assert.Equal(8, stored.MinStartWindSpeed);
            Assert.Equal(9, stored.MinStopAmbientTemperature);
            Assert.Equal(new[] { 2 }, Ids(reloaded.TurbinesByDowntimeSchedule[created.Id], t => t.Id));
            Assert.Empty(reloaded.GroupsByDowntimeSchedule[created.Id]);
            // Unit 1 keeps the seeded schedule and unit 2 gains the new one, so the sorted ids are
            // 1 and the new id.
            Assert.Equal(new[] { 1, created.Id }, Ids(reloaded.DowntimeSchedulesByTurbine[2].Concat(reloaded.DowntimeSchedulesByTurbine[1]), s => s.Id));

            // Delete asks for confirmation first; the schedule stays in the model until the main
            // view model's first message command.
            schedules.DeleteDowntimeScheduleCommand.Execute(created);
            Assert.Contains(created, mainModel.DowntimeSchedules);
            mainViewModel.MessageCommand1.Execute(null);

            Assert.DoesNotContain(created, schedules.DowntimeSchedules);
            // Deleting also drops the schedule from unit 2's map.
            Assert.Empty(mainModel.DowntimeSchedulesByTurbine[2]);
            Assert.DoesNotContain(created.Id, Reload().DowntimeSchedules.Select(s => s.Id));
        }

        [Fact]
        public void Group_SubmitLinkAndDelete_KeepModelAndDatabaseInStep()
        {
            var container = Start();
            var mainModel = Load(container);
            var mainViewModel = (MainViewModel)container.Resolve<IMainViewModel>();
            mainViewModel.Init();
            var groups = (IMainGroupsViewModel)mainViewModel.TabItems[1].Content;

            // Id 0 means not stored yet. The first submit inserts the group and makes it active;
            // the second updates its name.
            var group = new Group { Name = "South row", Description = "", IsEnabled = true };
            Assert.True(mainModel.SubmitGroup(group));
            Assert.Same(group, groups.ActiveGroup);
            group.Name = "South rows";
            Assert.True(mainModel.SubmitGroup(group));
            // Links unit 3 to the group and the group to schedule 1, which the groups tab then
            // shows.
            Assert.True(mainModel.LinkGroupAndTurbine(group.Id, 3));
            Assert.True(mainModel.LinkDowntimeScheduleAndGroup(1, group.Id));
            Assert.Equal(new[] { 3 }, Ids(groups.Turbines, t => t.Id));
            Assert.Equal(new[] { 1 }, Ids(groups.DowntimeSchedules, s => s.Id));

            var reloaded = Reload();
            Assert.Equal("South rows", reloaded.Groups.Single(g => g.Id == group.Id).Name);
            Assert.Equal(new[] { 3 }, Ids(reloaded.TurbinesByGroup[group.Id], t => t.Id));
            Assert.Contains(group.Id, reloaded.GroupsByDowntimeSchedule[1].Select(g => g.Id));

            // Delete, then confirm through the main view model.
            groups.DeleteGroupCommand.Execute(group);
            mainViewModel.MessageCommand1.Execute(null);

            Assert.DoesNotContain(group, groups.Groups);
            // The active group falls back to the seeded group 1.
            Assert.Equal(1, groups.ActiveGroup.Id);
            Assert.DoesNotContain(group, mainModel.GroupsByTurbine[3]);
            reloaded = Reload();
            Assert.DoesNotContain(group.Id, reloaded.Groups.Select(g => g.Id));
            Assert.DoesNotContain(group.Id, reloaded.GroupsByDowntimeSchedule[1].Select(g => g.Id));
        }

        /// <summary>
        /// Through the adaptor: MainModel.SubmitTurbine hands the change to Dispatcher.Invoke(Func),
        /// which Mono's WindowsBase lacks.
        /// </summary>
        [Fact]
        public void SubmitTurbine_StoresTheSchedulingSwitch()
        {
            var dataAdaptor = Start().Resolve<Priredor.NortaRex.DowntimeScheduler.Client.Data.IDataAdaptor>();

            // Unit 2 is switched off and then on again, leaving the seed state for later tests on
            // the shared database.
            Assert.True(dataAdaptor.SubmitTurbine(new Turbine { Id = 2, IsEnabled = false }));

            Assert.False(Reload().Turbines.Single(t => t.Id == 2).IsEnabled);
            Assert.True(dataAdaptor.SubmitTurbine(new Turbine { Id = 2, IsEnabled = true }));
            Assert.True(Reload().Turbines.Single(t => t.Id == 2).IsEnabled);
        }

        [Fact]
        public void Settings_SavedToDatabaseAndPreferencesFile_AndReadBack()
        {
            var container = Start();
            Load(container);
            var settings = container.Resolve<ISettingsViewModel>();
            settings.Init();
            var vm = (BaseViewModel)settings;

            // An interval of 9 draws a warning; 30, below, saves with success.
            settings.Settings.WindSpeedUpdateAverageInterval = 9;
            settings.SubmitSettingsCommand.Execute(null);
            Assert.Equal("WSAvgWarning_Message", vm.MessageText);

            settings.Settings.IsDowntimeSchedulingEnabled = false;
            settings.Settings.WindSpeedUpdateAverageInterval = 30;
            settings.Settings.UseCelsius = false;
            settings.SubmitSettingsCommand.Execute(null);
            Assert.Equal("SettingsSavedSuccessfully_Message", vm.MessageText);

            var reloaded = Reload();
            Assert.False(reloaded.Settings.IsDowntimeSchedulingEnabled);
            Assert.Equal(30, reloaded.Settings.WindSpeedUpdateAverageInterval);
            Assert.False(reloaded.Settings.UseCelsius);
            // The preferences file receives the Celsius choice; Dispose puts the earlier file
            // back.
            Assert.Contains("\"UseCelsius\":false", File.ReadAllText(DowntimeSchedulerDatabase.PreferencesFile));
        }
    
        [Theory]
        [InlineData("name", "NameCannotBeEmpty_Message")]
        [InlineData("long name", "NameLengthValidation_Message")]
        [InlineData("long description", "DescriptionLengthValidation_Message")]
        [InlineData("end before start", "EndDataValidation_Message")]
        [InlineData("recurring over new year", "SameYear_Message")]
        [InlineData("stop wind above start", "MaxStopWSLessThanMin_Message")]
        [InlineData("stop temperature below start", "MinStopTempGreatherThanMax_Message")]
        public void DowntimeScheduleViewModel_RuleBroken_ShowsItsMessageAndSavesNothing(string rule, string message)
        {
            var container = Start();
            var mainModel = container.Resolve<IMainModel>();
            var vm = (DowntimeScheduleViewModel)container.Resolve<IDowntimeScheduleViewModel>();
            vm.Init();
            var schedule = vm.DowntimeSchedule;
            // Each case breaks one rule while the rest hold: an empty or 129-character name, or a
            // 1,025-character description. The others are an end before the start, a recurring
            // schedule whose start and end fall in different years, stop wind 6 not below start
            // wind 6, and stop temperature 10 not above start temperature 10.
            schedule.Name = rule == "name" ? "" : rule == "long name" ? new string('n', 129) : "Valid";
            schedule.Description = rule == "long description" ? new string('d', 1025) : null;
            schedule.StartDate = new DateTime(2026, 12, 1);
            schedule.EndDate = rule == "end before start" ? new DateTime(2026, 11, 30) : new DateTime(2027, 1, 15);
            schedule.IsRecurring = rule == "recurring over new year";
            vm.MaxStopWindSpeed = rule == "stop wind above start" ? "6" : "5";
            vm.MinStartWindSpeed = "6";
            vm.MaxStartAmbientTemperature = "10";
            vm.MinStopAmbientTemperature = rule == "stop temperature below start" ? 10 : 12;

            // The command stays enabled; the rules are checked only when it runs.
            Assert.True(vm.SubmitScheduleCommand.CanExecute(null));
            vm.SubmitScheduleCommand.Execute(null);

            // StartsWith, since the text may continue after the key.
            Assert.StartsWith(message, vm.MessageText);
            // Id 0 means nothing was inserted; this container's model was never loaded, so an
            // empty list shows nothing was added to it.
            Assert.Equal(0, schedule.Id);
            Assert.Empty(mainModel.DowntimeSchedules);
        }

        [Fact]
        public void DowntimeScheduleViewModel_CancelOfAnEdit_LeavesTheScheduleAsItWas()
        {
            var container = Start();
            var mainModel = Load(container);
            var vm = (DowntimeScheduleViewModel)container.Resolve<IDowntimeScheduleViewModel>();
            vm.Init();
            // The editor works on the model's own object, so Cancel must put the earlier name and
            // sunset offset back.
            vm.DowntimeSchedule = mainModel.DowntimeSchedules.Single(s => s.Id == 1);
            vm.DowntimeSchedule.Name = "Edited";
            vm.DowntimeSchedule.SunsetOffset = 90;

            vm.CancelCommand.Execute(null);

            var schedule = mainModel.DowntimeSchedules.Single(s => s.Id == 1);
            Assert.Equal("Bat season", schedule.Name);
            Assert.Equal(30, schedule.SunsetOffset);
        }

        [Fact]
        public void DowntimeScheduleViewModel_FractionalStopTemperatureUnderACommaCulture_ComparedAsEntered()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator; 12.5 is still below the start
            // temperature 13, so the rule refuses it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var container = Start();
                var mainModel = container.Resolve<IMainModel>();
                var vm = (DowntimeScheduleViewModel)container.Resolve<IDowntimeScheduleViewModel>();
                vm.Init();
                vm.DowntimeSchedule.Name = "Valid";
                vm.DowntimeSchedule.EndDate = vm.DowntimeSchedule.StartDate.AddDays(10);
                vm.MaxStopWindSpeed = "5";
                vm.MinStartWindSpeed = "6";
                vm.MaxStartAmbientTemperature = "13";
                vm.MinStopAmbientTemperature = 12.5;

                vm.SubmitScheduleCommand.Execute(null);

                Assert.StartsWith("MinStopTempGreatherThanMax_Message", vm.MessageText);
                Assert.Empty(mainModel.DowntimeSchedules);
            }
            finally
            {
                // The culture belongs to the thread, which later tests may run on, so it is
                // restored.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DowntimeScheduleViewModel_NumberFieldNotANumber_DisablesSubmit()
        {
            var vm = (DowntimeScheduleViewModel)Start().Resolve<IDowntimeScheduleViewModel>();
            vm.Init();
            vm.MinStartWindSpeed = "6";
            vm.MaxStartAmbientTemperature = "10";
            vm.MaxStopWindSpeed = "5";
            Assert.True(vm.SubmitScheduleCommand.CanExecute(null));

            // Text that does not parse as a double disables submit and adds an error under that
            // property's name.
            vm.MaxStopWindSpeed = "five";

            Assert.False(vm.SubmitScheduleCommand.CanExecute(null));
            Assert.Contains("MaxStopWindSpeedIsNotADouble", vm.GetErrors(nameof(vm.MaxStopWindSpeed)).Cast<string>());
        }
    
        [Fact]
        public void AddTurbinesViewModel_TicksTheTurbinesLinkedToTheScheduleOrGroup()
        {
            var container = Start();
            var mainModel = Load(container);
            var vm = container.Resolve<Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines.IAddTurbinesViewModel>();
            object closedWith = null;
            vm.RequestClose += (sender, arguments) => closedWith = arguments.Args;
            // Init resets the ticks; it is called again below before the group is set.
            vm.Init();

            vm.DowntimeSchedule = mainModel.DowntimeSchedules.Single(s => s.Id == 1);
            // Schedule 1 is linked to unit 1, and group 1 to unit 2.
            Assert.Equal(new[] { 1 }, vm.TurbinePresenters.Where(p => p.IsChecked).Select(p => p.Turbine.Id));
            vm.Init();
            vm.Group = mainModel.Groups.Single(g => g.Id == 1);
            Assert.Equal(new[] { 2 }, vm.TurbinePresenters.Where(p => p.IsChecked).Select(p => p.Turbine.Id));

            // Ticking unit 3 and pressing OK keeps both ticks and closes the dialog with true.
            vm.CheckItemCommand.Execute(vm.TurbinePresenters.Single(p => p.Turbine.Id == 3));
            vm.OKCommand.Execute(null);
            Assert.Equal(new[] { 2, 3 }, vm.TurbinePresenters.Where(p => p.IsChecked).Select(p => p.Turbine.Id));
            Assert.Equal(true, closedWith);
        }
    }
}
