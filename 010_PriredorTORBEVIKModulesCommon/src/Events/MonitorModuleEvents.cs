/*
 * Declares the aggregator event that BackgroundTaskService publishes whenever its set of
 * registered tasks changes. The payload is a fresh list of name and description pairs.
 */
using Microsoft.Practices.Composite.Wpf.Events;
using System.Collections.Generic;

namespace Priredor.TORBEVIK.Modules.Common.Events
{
    public class BackgroundTaskChangedEvent : CompositeWpfEvent<List<BackgroundTaskMeta>>
    {
    }

    public class BackgroundTaskMeta
    {
        public BackgroundTaskMeta(string name, string description)
        {
            this.Description = description;
            this.Name = name;
        }

        /// <summary>
        /// The name is fixed at construction, while the description stays writable.
        /// </summary>
        public string Name { get; private set; }
        public string Description { get; set; }
    }
}
