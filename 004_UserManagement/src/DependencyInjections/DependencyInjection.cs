/*
 * Builds a StructureMap container that maps ILocalizations to one shared Localizations instance
 * and installs it in ServiceLocator. Configure must run before anything resolves through
 * ServiceLocator.
 */
namespace UserManagement.DependencyInjections {

    using Localization;
    using StructureMap;


    public class DependencyInjection {
        #region Methods

        public void Configure() {
            IContainer container = new Container(x => {
                            
                x.For<ILocalizations>().Singleton().Use<Localizations>();
            });

            ServiceLocator.Init(container);
        }

        #endregion Methods
    }

}
