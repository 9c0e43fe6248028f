// Stand-in for Microsoft.Practices.Composite.Wpf.Events (Composite Application Library v1): CompositeWpfEvent<TPayload>.
// Publishing calls every subscriber whose filter accepts the payload, on the thread the subscription asked for.
// The UI thread is the SynchronizationContext current at Subscribe, so no WPF type is touched and it runs under Mono.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Practices.Composite.Events;

namespace Microsoft.Practices.Composite.Wpf.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public class CompositeWpfEvent<TPayload> : EventBase
    {
        private readonly Dictionary<Action<TPayload>, SubscriptionToken> tokens = new Dictionary<Action<TPayload>, SubscriptionToken>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, null);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, Predicate<TPayload> filter)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            SynchronizationContext context = SynchronizationContext.Current;
            SubscriptionToken token = InternalSubscribe(payload =>
            {
                TPayload value = (TPayload)payload;
                if (filter != null && !filter(value))
                    return;
                if (threadOption == ThreadOption.BackgroundThread)
                    ThreadPool.QueueUserWorkItem(_ => action(value));
                else if (threadOption == ThreadOption.UIThread && context != null && context != SynchronizationContext.Current)
                    context.Post(_ => action(value), null);
                else
                    action(value);
            });
            lock (tokens)
            {
                tokens[action] = token;
            }
            return token;
        }

        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            SubscriptionToken token;
            lock (tokens)
            {
                if (!tokens.TryGetValue(subscriber, out token))
                    return;
                tokens.Remove(subscriber);
            }
            Unsubscribe(token);
        }

        public virtual bool Contains(Action<TPayload> subscriber)
        {
            lock (tokens)
            {
                return tokens.ContainsKey(subscriber);
            }
        }
    }
}
