/*
 * Registers the data layer with Autofac. The three access classes are shared single instances,
 * while each resolve of IDataAdaptor creates a new DataAdaptor.
 */
using Autofac;
using Priredor.NortaRex.DowntimeScheduler.Client.Data;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    public class DataModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            builder.RegisterType<DataAdaptor>().As<IDataAdaptor>();
            builder.RegisterType<DBDataAccess>().As<IDBDataAccess>().SingleInstance();
            builder.RegisterType<FileDataAccess>().As<IFileDataAccess>().SingleInstance();
            builder.RegisterType<SQLDataAccess>().As<ISQLDataAccess>().SingleInstance();
        }
    }
}
