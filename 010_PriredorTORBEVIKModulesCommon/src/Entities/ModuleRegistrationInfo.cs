using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Describes how a module registers itself: a name, callbacks for when it is activated or
    /// deactivated, and flags for showing it at startup and showing a navigation panel. All members
    /// are settable, so whoever registers the module fills in what it needs.
    /// </summary>
    public class ModuleRegistrationInfo : IModuleRegistrationInfo
    {
        public ModuleRegistrationInfo()
        {
            // Explicitly sets the startup default to false. ShowNavigationPanel also starts as
            // false, through the language default for bool.
            ShowOnStartup = false;
        }

        /// <summary>
        /// Gets or sets the Modulename
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the OnActivatedCallback
        /// </summary>
        public ModuleActivatedCallback OnActivatedCallback { get; set; }

        /// <summary>
        /// Gets or sets the OnDeactivatedCallback
        /// </summary>
        public ModuleDeactivatedCallback OnDeactivatedCallback { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this module is the default startup module
        /// </summary>
        public bool ShowOnStartup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the module loads a navigationrelated module into the Navigation region
        /// </summary>
        public bool ShowNavigationPanel { get; set; }
    }
}
