/*
 * Publishes entity notifications to the in-process pub/sub instance and defers them until commit
 * when created inside an ambient System.Transactions transaction. The constructor enlists as a
 * volatile resource manager. While enlisted, Publish(IEntityNotification) only buffers; Commit
 * sends the buffer in order and clears it, and Rollback discards it. The topic/content overloads
 * publish immediately, even inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Transactions;
using Ascom.Unite.DuplexServices.Common;
using Ascom.Unite.DuplexServices.Facades;
using Ascom.Unite.MessageQueue;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Services
{
    public class PublishClientInProcess : IPublishClient, IEnlistmentNotification
    {
        /// <summary>
        /// Set once at construction from Transaction.Current. Whether a later Publish buffers
        /// depends on this flag alone.
        /// </summary>
        private readonly bool enlistedInTransaction;
        private readonly List<IEntityNotification> registeredNotifications = new List<IEntityNotification>();

        public PublishClientInProcess()
        {
            if (Transaction.Current != null)
            {
                enlistedInTransaction = true;
                Transaction.Current.EnlistVolatile(this, EnlistmentOptions.None);
            }
        }

        public void Publish(IEntityNotification notification)
        {
            // The originator is stamped before buffering, so a deferred notification carries the
            // publishing thread's identity rather than that of the thread that commits.
            notification.OriginatorId = GetCurrentOriginator();

            if (enlistedInTransaction)
            {
                registeredNotifications.Add(notification);
                return;
            }

            PubSubClientInProcess.Instance.Publish(new PubSubMessage()
            {
                Topic = notification.Topic,
                Content = notification.Content,
                OriginatorId = notification.OriginatorId,
                JsonContent = notification.JsonContent
            });
        }

        public void Publish(string topic, string jsonContent, string content)
        {
            var originatorId = this.GetCurrentOriginator();
            PubSubClientInProcess.Instance.Publish(new PubSubMessage()
            {
                Topic = topic,
                JsonContent = jsonContent,
                Content = content,
                OriginatorId = originatorId
            });
        }

        /// <summary>
        /// Unlike the other overloads, this one sends no originator id and no JSON content.
        /// </summary>
        public void Publish(string topic, string content)
        {
            PubSubClientInProcess.Instance.Publish(new PubSubMessage()
            {
                Topic = topic,
                Content = content,
            });
        }

        /// <summary>
        /// Nothing is released here; the pub/sub client is reached through its shared Instance.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Reads the hash claim from the current claims principal. Returns null when there is no
        /// claims identity or no such claim.
        /// </summary>
        private string GetCurrentOriginator()
        {
            var identity = ClaimsPrincipal.Current.Identity as ClaimsIdentity;
            if (identity != null)
            {
               var claim = identity.Claims.FirstOrDefault(c => c.Type == "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/hash");
               if (claim != null)
                  return claim.Value;
            }

            return null;
        }

        #region IEnlistmentNotification

        public void Commit(Enlistment enlistment)
        {
            foreach (var notification in registeredNotifications)
            {
                PubSubClientInProcess.Instance.Publish(new PubSubMessage()
                {
                    Topic = notification.Topic,
                    Content = notification.Content,
                    OriginatorId = notification.OriginatorId,
                    JsonContent = notification.JsonContent
                });
            }

            registeredNotifications.Clear();
            enlistment.Done();
        }

        /// <summary>
        /// When the outcome is in doubt, buffered notifications are neither sent nor cleared.
        /// </summary>
        public void InDoubt(Enlistment enlistment)
        {
            enlistment.Done();
        }

        /// <summary>
        /// Votes prepared unconditionally, so this enlistment never blocks the transaction.
        /// </summary>
        public void Prepare(PreparingEnlistment preparingEnlistment)
        {
            preparingEnlistment.Prepared();
        }

        public void Rollback(Enlistment enlistment)
        {
            registeredNotifications.Clear();
            enlistment.Done();
        }

        #endregion IEnlistmentNotification
    }
}
