/*
 * Autofac module that registers AppStarter as IAppStarter, with a new instance for each resolve.
 */
using Autofac;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    public class AppModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<AppStarter>().As<IAppStarter>();
        }
    }
}
