/*
 * Links a selector view to its model so that a click on the view runs FireEvent. FireEvent
 * publishes the view's displayed name as a ModuleActivatedEvent and then marks the view selected.
 * The constructor sets itself as View.Model, which the view stores as its DataContext, so the view
 * can reach FireEvent.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModuleSelectorView
{
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Unity;
    using Priredor.TORBEVIK.Modules.Common.Events;

    public class ModuleSelectorPresentationModel : IModuleSelectorPresentationModel
    {
        private readonly IEventAggregator eventAggregator;

        private readonly IUnityContainer container;

        public ModuleSelectorPresentationModel(IUnityContainer container, IModuleSelectorView view, IEventAggregator eventAggregator)
        {
            View = view;

            View.Model = this;

            this.eventAggregator = eventAggregator;

            this.container = container;
        }

        public IModuleSelectorView View { get; private set; }

        public void FireEvent()
        {
            // Subscribers receive the label text, so they get null unless SetName ran first.
            eventAggregator.GetEvent<ModuleActivatedEvent>().Publish(View.Name);
            View.IsSelected = true;
        }

        public void SetName(string name)
        {
            View.Name = name;
        }
    }
}
