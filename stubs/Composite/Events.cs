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

    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<object>>> subscriptions = new List<KeyValuePair<SubscriptionToken, Action<object>>>();

        protected SubscriptionToken InternalSubscribe(Action<object> subscription)
        {
            SubscriptionToken token = new SubscriptionToken();
            lock (subscriptions)
            {
                subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<object>>(token, subscription));
            }
            return token;
        }

        protected void InternalPublish(object payload)
        {
            List<Action<object>> targets = new List<Action<object>>();
            lock (subscriptions)
            {
                foreach (KeyValuePair<SubscriptionToken, Action<object>> subscription in subscriptions)
                    targets.Add(subscription.Value);
            }
            foreach (Action<object> target in targets)
                target(payload);
        }
    }
}
