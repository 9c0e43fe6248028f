/*
 * Payload of RegisterModuleEvent, which TORBEVIKNavigationModule fills. It holds the module name, the
 * parameterless delegates to call on activation and deactivation, and two display flags, all
 * settable.
 */
using Microsoft.Practices.Composite.Modularity;

namespace Priredor.TORBEVIK.Modules.Common.Interfaces
{
    public delegate void ModuleActivatedCallback();
    public delegate void ModuleDeactivatedCallback();

    public interface IModuleRegistrationInfo
    {
        string Name { get; set; }
        ModuleActivatedCallback OnActivatedCallback { get; set; }
        ModuleDeactivatedCallback OnDeactivatedCallback { get; set; }
        bool ShowOnStartup { get; set; }
        bool ShowNavigationPanel { get; set; }
    }
}
