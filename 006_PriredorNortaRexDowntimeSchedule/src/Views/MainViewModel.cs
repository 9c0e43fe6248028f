/*
 * Builds the main window's three tabs and opens the settings dialog. The constructor only stores
 * the injected child view models. Init then makes this view model each child's Parent, initializes
 * the children, rebuilds TabItems with localized headers, selects the schedules tab and creates
 * ShowSettingsCommand. Until Init has run, bindings to that command find null.
 */
using System.Collections.ObjectModel;
using Priredor.NortaRex.Client.Common.MVVM;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Views
{
    /// <summary>
    /// View model of the main window: the schedules, groups and turbines tabs, each with this
    /// view model as its Parent for messages, and the settings dialog.
    /// </summary>
    public class MainViewModel : BaseViewModel, IMainViewModel
    {
        private readonly ILocalizations _localizations;
        private readonly IMainSchedulesViewModel _mainSchedulesViewModel;
        private readonly IMainGroupsViewModel _mainGroupsViewModel;
        private readonly IMainTurbinesViewModel _mainTurbinesViewModel;
        private readonly ISettingsViewModel _settingsViewModel;

        private ObservableCollection<TabItem> _tabItems;
        private TabItem _activeItem;

        /// <summary>
        /// The collection is created on first read, so the view can bind before Init. Assigning a
        /// new collection raises a change, so the bindings move to it.
        /// </summary>
        public ObservableCollection<TabItem> TabItems
        {
            get => _tabItems ?? (_tabItems = new ObservableCollection<TabItem>());
            set
            {
                _tabItems = value;
                OnPropertyChanged(nameof(TabItems));
            }
        }

        public TabItem ActiveItem
        {
            get => _activeItem;
            set
            {
                _activeItem = value;
                OnPropertyChanged(nameof(ActiveItem));
            }
        }

        public IRelayCommand ShowSettingsCommand { get; set; }

        public MainViewModel(IMainSchedulesViewModel mainSchedulesViewModel,
            IMainGroupsViewModel mainGroupsViewModel,
            IMainTurbinesViewModel mainTurbinesViewModel,
            ISettingsViewModel settingsViewModel)
        {
            _localizations = new Localizations();
            _mainSchedulesViewModel = mainSchedulesViewModel;
            _mainGroupsViewModel = mainGroupsViewModel;
            _mainTurbinesViewModel = mainTurbinesViewModel;
            _settingsViewModel = settingsViewModel;
        }

        public override void Init()
        {
            base.Init();

            // Parent is set before each child's Init runs, so a child's Init can already use it.
            _mainSchedulesViewModel.Parent = this;
            _mainGroupsViewModel.Parent = this;
            _mainTurbinesViewModel.Parent = this;

            _mainSchedulesViewModel.Init();
            _mainGroupsViewModel.Init();
            _mainTurbinesViewModel.Init();

            // Clearing first means a second Init leaves three tabs, not six.
            TabItems.Clear();
            TabItems.Add(new TabItem { Header = _localizations.GetLocalization("Schedules_Tab"), Content = _mainSchedulesViewModel });
            TabItems.Add(new TabItem { Header = _localizations.GetLocalization("Groups_Tab"), Content = _mainGroupsViewModel });
            TabItems.Add(new TabItem { Header = _localizations.GetLocalization("Turbines_Tab"), Content = _mainTurbinesViewModel });
            // The first tab, schedules, is the one shown at start.
            ActiveItem = TabItems[0];

            ShowSettingsCommand = new RelayCommand(ShowSettings);
        }

        /// <summary>
        /// Each call makes a fresh SettingsView and runs the shared settings view model's Init
        /// again before showing it. ShowDialog then blocks until the dialog closes.
        /// </summary>
        private void ShowSettings(object obj)
        {
            var settingsView = new SettingsView { DataContext = _settingsViewModel };
            _settingsViewModel.Init();
            settingsView.ShowDialog();
        }
    }
}
