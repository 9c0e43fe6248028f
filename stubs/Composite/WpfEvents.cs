// Stand-in for Microsoft.Practices.Composite.Wpf.Events (Composite Application Library v1): CompositeWpfEvent<TPayload>.
// Publishing calls every subscriber on the publisher's thread; no WPF type is touched, so it runs under Mono.
using System;
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Wpf.Events
{
    public class CompositeWpfEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            InternalSubscribe(payload => action((TPayload)payload));
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }
    }
}
