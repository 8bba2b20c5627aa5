/*
 * Keeps a per-topic table of local callbacks and a queue of outgoing messages for the subclasses
 * that carry messages. Publish only queues a message and calls DoPublish, which subclasses
 * override to send or deliver the queue. Incoming messages reach HandleNotify, which looks up the
 * topic and runs its callbacks and NotifyEvent on thread-pool tasks. Both collections are locked
 * on themselves, so subclasses must take the same locks when they touch them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ascom.Unite.DuplexServices.Common;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.DuplexServices.Facades
{
    public abstract class PubSubClientBase

    {
        /// <summary>
        /// Maps each topic to its callbacks; a second Subscribe on the same topic appends to the
        /// existing entry instead of replacing it.
        /// </summary>
        private readonly Dictionary<string, SubscriptionAction> subscriptionActions = new Dictionary<string, SubscriptionAction>();
        private readonly List<PubSubMessage> publishMessages = new List<PubSubMessage>();

        public event SignalRPubSubClientDelegates.OnNotifyHandler NotifyEvent;

        protected Dictionary<string, SubscriptionAction> SubscriptionActions
        {
            get { return subscriptionActions; }
        }
        protected List<PubSubMessage> PublishMessages
        {
            get { return publishMessages; }
        }

        public virtual void Stop()
        {
            NotifyEvent = null;
        }

        /// <summary>
        /// Registers the topic with no callback but with the notification flag set, so its messages
        /// are reported only through NotifyEvent.
        /// </summary>
        public void Subscribe(string topic)
        {
            lock (SubscriptionActions)
            {
                if (!SubscriptionActions.ContainsKey(topic))
                {
                    SubscriptionActions.Add(topic, new SubscriptionAction(null, true));
                }
                else
                {
                    SubscriptionActions[topic].AddAction(null, true);
                }
            }
        }

        public void Subscribe(string topic, Action<NotificationData> received, bool fireNotificationEvent)
        {
            lock (SubscriptionActions)
            {
                if (!SubscriptionActions.ContainsKey(topic))
                {
                    SubscriptionActions.Add(topic, new SubscriptionAction(received, fireNotificationEvent));
                }
                else
                {
                    SubscriptionActions[topic].AddAction(received, fireNotificationEvent);
                }
            }
        }

        public void Publish(PubSubMessage pubSubMessage)
        {
            lock (PublishMessages)
            {
                PublishMessages.Add(pubSubMessage);
            }

            DoPublish();
        }

        /// <summary>
        /// Removes the whole entry, so every callback added for the topic goes at once; an unknown
        /// topic is ignored.
        /// </summary>
        public void Unsubscribe(string topic)
        {
            lock (SubscriptionActions)
            {
                if (SubscriptionActions.ContainsKey(topic))
                {
                    SubscriptionActions.Remove(topic);
                }
            }
        }

        protected void HandleNotify(PubSubMessage pubSubMessage)
        {
            List<Action<NotificationData>> actions = null;
            var fireNotificationEvent = false;
            // The callback list is copied under the lock and run outside it, so Subscribe and
            // Unsubscribe are not held up while callbacks run. A topic with no entry leaves
            // actions null, and the message is dropped.
            lock (SubscriptionActions)
            {
                if (SubscriptionActions.ContainsKey(pubSubMessage.Topic))
                {
                    var subscriptionAction = SubscriptionActions[pubSubMessage.Topic];
                    actions = subscriptionAction.GetActions();
                    fireNotificationEvent = subscriptionAction.FireNotificationEvent;
                }
            }

            if (actions != null)
            {
                // Each callback runs on its own task with its own NotificationData, so callbacks
                // may finish in any order and none sees another's changes.
                foreach (var action in actions)
                {
                    Task.Factory.StartNew(() => action(new NotificationData()
                    {
                        Content = pubSubMessage.Content,
                        JsonContent = pubSubMessage.JsonContent,
                        OriginatorId = pubSubMessage.OriginatorId,
                        Topic = pubSubMessage.Topic
                    }));
                }

                // GetActions returns an empty list rather than null, so a topic subscribed only
                // through Subscribe(topic) still reaches this event.
                if (NotifyEvent != null && fireNotificationEvent)
                {
                    Task.Factory.StartNew(() => NotifyEvent(this, pubSubMessage));
                }
            }
        }

        protected virtual void DoPublish()
        {
        }
    }
}
