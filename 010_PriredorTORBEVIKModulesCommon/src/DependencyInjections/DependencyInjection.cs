/*
 * Builds the application's dependency container and registers ILocalizations as a single shared
 * Localizations instance. It then hands the container to ServiceLocator. Calling Configure again
 * replaces the container that ServiceLocator holds.
 */
using Priredor.TORBEVIK.Modules.Common.Localization;

namespace Priredor.TORBEVIK.Modules.Common.DependencyInjections
{
    public class DependencyInjection
    {
        public void Configure()
        {
            ServiceLocator.Init(new StructureMap.Container(x =>
            {
                x.For<ILocalizations>().Singleton().Use<Localizations>();
            }));
        }
    }
}
