/*
 * Holds the callbacks registered for one topic and whether that topic should also raise the
 * client's notification event.
 */
using System;
using System.Collections.Generic;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.DuplexServices.Facades
{
    public class SubscriptionAction
    {
        /// <summary>
        /// AddAction only ever sets this to true, so later subscriptions that pass false do not
        /// turn it off.
        /// </summary>
        public bool FireNotificationEvent;
        private readonly List<Action<NotificationData>> actions = new List<Action<NotificationData>>();

        public SubscriptionAction(Action<NotificationData> action, bool fireNotificationEvent)
        {
            AddAction(action, fireNotificationEvent);
        }

        public void AddAction(Action<NotificationData> action, bool fireNotificationEvent)
        {
            if (fireNotificationEvent)
            {
                FireNotificationEvent = true;
            }

            // A null callback is skipped, so an entry can exist just for the notification flag.
            if (action != null)
            {
                actions.Add(action);
            }
        }

        public List<Action<NotificationData>> GetActions()
        {
            // Returns a copy, so callers can run the callbacks outside the lock while others are
            // added.
            return new List<Action<NotificationData>>(actions);
        }
    }
}
