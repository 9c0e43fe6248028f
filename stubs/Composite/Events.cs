// Stand-in for Microsoft.Practices.Composite.Events (Composite Application Library v1): the event aggregator,
// one event instance per event type, and the subscription bookkeeping the events share. No WPF here, so it runs under Mono.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (!events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType();
                    events.Add(typeof(TEventType), existing);
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        /// <summary>
        /// Holds each subscriber strongly and offers no way to unsubscribe; the library's events
        /// hold subscribers weakly by default and return a token for unsubscribing.
        /// </summary>
        private readonly List<Action<object>> subscriptions = new List<Action<object>>();

        protected void InternalSubscribe(Action<object> subscription)
        {
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
        }

        protected void InternalPublish(object payload)
        {
            List<Action<object>> targets;
            lock (subscriptions)
            {
                targets = new List<Action<object>>(subscriptions);
            }
            foreach (Action<object> target in targets)
                target(payload);
        }
    }
}
