/*
 * Registers MainModel as a single shared IMainModel, so every resolve, including
 * ValueToTemperatureConverter's, gets the same instance.
 */
using Autofac;
using Priredor.NortaRex.DowntimeScheduler.Client.Views;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    public class ModelsModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<MainModel>().As<IMainModel>().SingleInstance();
        }
    }
}
