// Stand-in for Prism 6 (Prism.Events). Subscriptions hold strong references (unlike Prism's weak default): a subscriber lives as long as the event.
namespace Prism.Events
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public enum ThreadOption
    {
        /// <summary>The handler runs on the thread that publishes.</summary>
        PublisherThread,

        /// <summary>The handler runs on the UI thread (the context the aggregator was created on).</summary>
        UIThread,

        /// <summary>The handler runs on a thread-pool thread.</summary>
        BackgroundThread,
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new();
    }

    /// <summary>
    /// Keeps one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        // Captured on creation, normally on the UI thread, for UIThread subscriptions.
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>()
            where TEventType : EventBase, new()
        {
            lock (this.events)
            {
                if (!this.events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = this.synchronizationContext };
                    this.events.Add(typeof(TEventType), existing);
                }

                return (TEventType)existing;
            }
        }
    }

    /// <summary>
    /// Holds the subscriptions of one event and delivers published payloads to them.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<KeyValuePair<ThreadOption, Action<object>>> subscriptions = new List<KeyValuePair<ThreadOption, Action<object>>>();

        public SynchronizationContext SynchronizationContext { get; set; }

        protected void InternalSubscribe(Action<object> handler, ThreadOption threadOption)
        {
            lock (this.subscriptions)
            {
                this.subscriptions.Add(new KeyValuePair<ThreadOption, Action<object>>(threadOption, handler));
            }
        }

        protected void InternalPublish(object payload)
        {
            List<KeyValuePair<ThreadOption, Action<object>>> current;
            lock (this.subscriptions)
            {
                current = this.subscriptions.ToList();
            }

            foreach (var subscription in current)
            {
                var handler = subscription.Value;
                switch (subscription.Key)
                {
                    case ThreadOption.UIThread when this.SynchronizationContext != null:
                        this.SynchronizationContext.Post(state => handler(payload), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => handler(payload));
                        break;
                    default:
                        handler(payload);
                        break;
                }
            }
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => this.Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            this.InternalSubscribe(payload => action((TPayload)payload), threadOption);
        }

        public void Publish(TPayload payload) => this.InternalPublish(payload);
    }

    public class PubSubEvent : EventBase
    {
        public void Subscribe(Action action) => this.Subscribe(action, ThreadOption.PublisherThread);

        public void Subscribe(Action action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            this.InternalSubscribe(payload => action(), threadOption);
        }

        public void Publish() => this.InternalPublish(null);
    }
}
