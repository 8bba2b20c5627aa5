using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Transactions;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// Client to communicate with pub sub server
    /// </summary>
    public class PublishClient : IPublishClient, IDisposable, IEnlistmentNotification
    {
        /// <summary>
        /// Notifications held back while enlisted. Commit publishes them and Rollback drops them.
        /// </summary>
        private readonly List<IEntityNotification> registeredNotifications = new List<IEntityNotification>();
        private readonly bool enlistedInTransaction;

        /// <summary>
        /// Initializes a new instance of the <see cref="PublishClient"/> class. 
        /// </summary>
        public PublishClient()
        {
            // Every instance calls Start on the shared singleton client before publishing.
            PublishSubscribeSingletonClient.Instance.Start(null, true);

            // Enlistment is decided once, here. A client built outside a transaction publishes
            // immediately even if later used inside one.
            if (Transaction.Current != null)
            {
                this.enlistedInTransaction = true;
                // A volatile enlistment keeps the held notifications only in memory until Commit.
                Transaction.Current.EnlistVolatile(this, EnlistmentOptions.None);
            }
        }

        /// <summary>
        /// Publish a notification
        /// </summary>
        /// <param name="notification">
        /// The notification. 
        /// </param>
        public void Publish(IEntityNotification notification)
        {
            // The originator is taken when Publish is called, not when Commit sends the
            // notification.
            notification.OriginatorId = this.GetCurrentOriginator();

            if (this.enlistedInTransaction)
            {
                this.registeredNotifications.Add(notification);
                return;
            }

            PublishSubscribeSingletonClient.Instance.Publish(notification);
        }

        /// <summary>
        /// Publish a notification.
        /// </summary>
        /// <param name="topic">Topic to be published.</param>
        /// <param name="jsonContent">Content to be persisted.</param>
        /// <param name="content">Content to be published.</param>
        public void Publish(string topic, string jsonContent, string content)
        {
            // This overload is never held back. It publishes at once, even inside a transaction.
            string originatorId = GetCurrentOriginator();
            PublishSubscribeSingletonClient.Instance.Publish(topic, jsonContent, content, originatorId);
        }

        /// <summary>
        /// Publish a notification
        /// </summary>
        /// <param name="topic">The publish topic</param>
        /// <param name="content">The notification content</param>
        [Obsolete("This method will be removed later on", true)]
        public void Publish(string topic, string content)
        {
            PublishSubscribeSingletonClient.Instance.Publish(topic, content);
        }

        /// <summary>
        /// Dispose the publish client
        /// </summary>
        public void Dispose()
        {
        }

        #region Implementation of IEnlistmentNotification

        /// <summary>
        /// method invoked by the transaction manager during transaction commit phase
        /// commit the work
        /// </summary>
        /// <param name="enlistment">A <see cref="T:System.Transactions.Enlistment"/> object used to send a response to the transaction manager.</param>
        public void Commit(Enlistment enlistment)
        {
            //commit for the client, publish all notifications to server
            foreach (IEntityNotification notification in this.registeredNotifications)
            {
                PublishSubscribeSingletonClient.Instance.Publish(notification);
            }

            // Cleared so a second Commit cannot publish the same notifications again.
            this.registeredNotifications.Clear();

            enlistment.Done();
        }

        /// <summary>
        /// Method invoked by the transaction manager when the outcome of the transaction is in doubt.
        /// </summary>
        /// <param name="enlistment">A description of the parameter.</param>
        public void InDoubt(Enlistment enlistment)
        {
            // When the outcome is in doubt, nothing is published and the held list is left
            // untouched.
            enlistment.Done();
        }

        /// <summary>
        /// Method invoked by the transaction manager during transaction prepare phase.
        /// Send a "prepared" response to the transaction manager.
        /// </summary>
        /// <param name="preparingEnlistment">The notification meant for the enlistment</param>
        public void Prepare(PreparingEnlistment preparingEnlistment)
        {
            // Votes prepared unconditionally. The notifications are sent only in Commit.
            preparingEnlistment.Prepared();
        }

        /// <summary>
        /// Method invoked by the transaction manager when the transaction is aborted.
        /// rollback the work
        /// </summary>
        /// <param name="enlistment">A <see cref="T:System.Transactions.Enlistment"/> object is used to send a response to the transaction manager.</param>
        public void Rollback(Enlistment enlistment)
        {
            // An aborted transaction discards held notifications, so subscribers never see changes
            // that were not kept.
            this.registeredNotifications.Clear();

            enlistment.Done();
        }
        #endregion Implementation of IEnlistmentNotification

        private string GetCurrentOriginator()
        {
            // Returns null when the identity is not a ClaimsIdentity or has no claim of this type.
            var currentPrincipal = ClaimsPrincipal.Current.Identity as ClaimsIdentity;
            string originatorId = null;
            if (currentPrincipal != null)
            {
                var originatorIdClaim = currentPrincipal.Claims.FirstOrDefault(
                    (claim) => claim.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash");
                if (originatorIdClaim != null)
                {
                    originatorId = originatorIdClaim.Value;
                }
            }

            return originatorId;
        }
    }
}
