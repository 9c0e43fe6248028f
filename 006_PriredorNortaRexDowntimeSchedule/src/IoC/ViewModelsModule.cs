/*
 * Registers each view model against its interface in Autofac with the default per-dependency
 * lifetime, so every resolve creates a new view model. The IMainModel from ModelsModule, by
 * contrast, remains one shared instance.
 */
using Autofac;
using Priredor.NortaRex.DowntimeScheduler.Client.Views;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.DowntimeSchedules;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Groups;
using Priredor.NortaRex.DowntimeScheduler.Client.Views.Turbines;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    public class ViewModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            // The twelve registrations cover schedules, groups and turbines, each with a Main, a
            // single-item and an Add view model, plus the settings, main and splash view models.
            builder.RegisterType<MainSchedulesViewModel>().As<IMainSchedulesViewModel>();
            builder.RegisterType<DowntimeScheduleViewModel>().As<IDowntimeScheduleViewModel>();
            builder.RegisterType<AddDowntimeSchedulesViewModel>().As<IAddDowntimeSchedulesViewModel>();
            builder.RegisterType<MainGroupsViewModel>().As<IMainGroupsViewModel>();
            builder.RegisterType<GroupViewModel>().As<IGroupViewModel>();
            builder.RegisterType<AddGroupsViewModel>().As<IAddGroupsViewModel>();
            builder.RegisterType<MainTurbinesViewModel>().As<IMainTurbinesViewModel>();
            builder.RegisterType<TurbineViewModel>().As<ITurbineViewModel>();
            builder.RegisterType<AddTurbinesViewModel>().As<IAddTurbinesViewModel>();
            builder.RegisterType<SettingsViewModel>().As<ISettingsViewModel>();
            builder.RegisterType<MainViewModel>().As<IMainViewModel>();
            builder.RegisterType<SplashViewModel>().As<ISplashViewModel>();
        }
    }
}
