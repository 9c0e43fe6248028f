/*
 * Builds a StructureMap container with one shared Localizations for ILocalizations and installs it
 * in the static ServiceLocator, which needs this before it can resolve.
 */
using Priredor.NortaRex.DowntimeScheduler.Client.Localization;
using StructureMap;

namespace Priredor.NortaRex.DowntimeScheduler.Client.DependencyInjections
{
    public class DependencyInjection
    {
        public void Configure()
        {
            ServiceLocator.Init(new Container(x =>
            {
                x.For<ILocalizations>().Singleton().Use<Localizations>();
            }));
        }
    }
}
