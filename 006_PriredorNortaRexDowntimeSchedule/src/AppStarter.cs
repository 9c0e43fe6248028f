/*
 * Opens the program's windows once the configuration has loaded. The container injects the models,
 * view models and log into AppStarter, and BuildContainer assembles that container from five
 * modules. Start shows the splash window, awaits mainModel.LoadData, then initializes the main
 * view model and replaces the splash with MainView. If anything in that sequence throws, the error
 * is logged and shown, the splash closes, and the application exits with code 1.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Autofac;
using log4net;
using Priredor.NortaRex.DowntimeScheduler.Client.IoC;
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
using Priredor.NortaRex.DowntimeScheduler.Client.Views;
using Priredor.TORBEVIK.Controls;

namespace Priredor.NortaRex.DowntimeScheduler.Client
{
    public interface IAppStarter
    {
        Task Start();
    }

    /// <summary>
    /// Shows the splash window while the configuration loads, then opens the main window.
    /// </summary>
    public class AppStarter : IAppStarter
    {
        private readonly IMainModel mainModel;
        private readonly ISplashViewModel splashViewModel;
        private readonly IMainViewModel mainViewModel;
        private readonly ILog log;

        public AppStarter(IMainModel mainModel, ISplashViewModel splashViewModel, IMainViewModel mainViewModel, ILog log)
        {
            this.mainModel = mainModel;
            this.splashViewModel = splashViewModel;
            this.mainViewModel = mainViewModel;
            this.log = log;
        }

        /// <summary>
        /// The program's container: logging, data access, models, view models and this starter.
        /// </summary>
        public static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<LogModule>();
            builder.RegisterModule<DataModule>();
            builder.RegisterModule<ModelsModule>();
            builder.RegisterModule<ViewModelsModule>();
            builder.RegisterModule<AppModule>();
            return builder.Build();
        }

        public async Task Start()
        {
            var splashView = new SplashView { DataContext = splashViewModel, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            // The splash view model is initialized before the window appears, so its first render
            // already has its data.
            splashViewModel.Init();
            splashView.Show();

            try
            {
                // WPF resumes this await on the UI thread, so the window code below can touch the
                // views directly.
                await mainModel.LoadData();

                mainViewModel.Init();
                var mainView = new MainView { DataContext = mainViewModel };
                // MainView is shown before the splash closes, so a window stays open the whole
                // time. Under WPF's default shutdown when the last window closes, closing the
                // splash first would end the application.
                Application.Current.MainWindow = mainView;
                mainView.Show();
                splashView.Close();
            }
            catch (Exception ex)
            {
                log.Error("Loading the configuration failed", ex);
                // The Localizations instance is created here only to look up the error caption.
                var localizations = new Localizations();
                MessageBox.Show(ex.Message, localizations.GetLocalization("Error_Caption"), MessageBoxButton.OK, MessageBoxImage.Error);
                splashView.Close();
                Application.Current.Shutdown(1);
            }
        }
    }
}
