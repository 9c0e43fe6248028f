/*
 * Aggregator events for module navigation. Activation and deactivation carry a string payload, and
 * registration carries the info that TORBEVIKNavigationModule publishes from Initialize.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Microsoft.Practices.Composite.Wpf.Events;

namespace Priredor.TORBEVIK.Modules.Common.Events
{
    public class ModuleActivatedEvent : CompositeWpfEvent<string>
    {       
    }

    public class ModuleDeactivatedEvent : CompositeWpfEvent<string>
    {
    }

    public class RegisterModuleEvent : CompositeWpfEvent<IModuleRegistrationInfo>
    {
    }
}
