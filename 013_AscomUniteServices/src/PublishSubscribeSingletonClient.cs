/*
 * Wraps one PubSubClientSignalR connection behind a lazily created shared instance, so callers in
 * one process can start the connection once and then subscribe and publish over it. The duplex
 * base URL comes either from the DuplexServiceBaseUrl app setting (for the shared instance) or
 * from a constructor argument. A URL that does not parse as absolute is logged but still kept.
 * Start must run before Subscribe or Publish, because it is the only place that assigns the
 * underlying client; Stop clears it again, so a later Start builds a fresh one.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Ascom.Unite.DuplexServices.Common;
using Ascom.Unite.DuplexServices.Facades;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Services
{
    /// <summary>
    /// A class to wrap interaction with PubSub, implemented as a Singleton-pattern so that only ONE instance exists within an application
    /// </summary>
    public class PublishSubscribeSingletonClient
    {
        /// <summary>
        /// Created on the first read of Instance and then reused; objects built with the public
        /// constructor are never stored here.
        /// </summary>
        private static PublishSubscribeSingletonClient instance;
        private readonly string baseUrl;
        /// <summary>
        /// Null until Start creates it and again after Stop; Start relies on this null state to
        /// detect a repeat start.
        /// </summary>
        private PubSubClientSignalR pubSubClientSignalR;

        private PublishSubscribeSingletonClient()
        {
            this.baseUrl = System.Configuration.ConfigurationManager.AppSettings.Get("DuplexServiceBaseUrl");
            Uri uri;
            // The parsed Uri is discarded, so this check only produces a log entry, and the raw
            // string is still used for the connection.
            if (!Uri.TryCreate(this.baseUrl, UriKind.Absolute, out uri))
            {
                LoggerSupport.Write(TraceEventType.Error, EventIds.WindowsService, "Publish Subscribe", "Failed to parse DuplexServiceBaseUrl, got: " + this.baseUrl);
            }
        }

        /// <summary>
        /// Unlike Instance, this builds an independent object for the given URL, so two objects can
        /// each hold their own connection.
        /// </summary>
        public PublishSubscribeSingletonClient(string duplexServiceBaseUrl)
        {
            this.baseUrl = duplexServiceBaseUrl;
            Uri uri;
            if (!Uri.TryCreate(duplexServiceBaseUrl, UriKind.Absolute, out uri))
            {
                LoggerSupport.Write(TraceEventType.Error, EventIds.WindowsService, "Publish Subscribe", "Failed to parse DuplexServiceBaseUrl, got: " + duplexServiceBaseUrl);
            }
        }

        public static PublishSubscribeSingletonClient Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PublishSubscribeSingletonClient();
                }

                return instance;
            }
        }

        /// <summary>
        /// Starts with only the generic error callback and leaves every event handler unattached.
        /// </summary>
        public void Start(Action<Exception> genericError, bool allowMultipleStarts = false)
        {
            this.Start(genericError, null, null, null, null, null, null, null, allowMultipleStarts);
        }

        public void Start(Action<Exception> genericError, SignalRPubSubClientDelegates.OnConnectedHandler connectHandler, SignalRPubSubClientDelegates.OnNotifyHandler notifyHandler, bool allowMultipleStarts = false)
        {
            this.Start(genericError, null, connectHandler, null, notifyHandler, null, null, null, allowMultipleStarts);
        }

        public void Start(Action<Exception> genericError, SignalRPubSubClientDelegates.OnCloseHandler closeHandler, SignalRPubSubClientDelegates.OnConnectedHandler connectHandler, SignalRPubSubClientDelegates.OnConnectionSlowHandler connectionSlowHandler, SignalRPubSubClientDelegates.OnNotifyHandler notifyHandler, SignalRPubSubClientDelegates.OnPublishFailedHandler publishFailedHandler, SignalRPubSubClientDelegates.OnReConnectedHandler reconnectedHandler, SignalRPubSubClientDelegates.OnErrorHandler errorHandler, bool allowMultipleStarts)
        {
            // A repeat call either returns quietly when allowMultipleStarts is set, keeping the
            // handlers from the first call, or throws; handlers passed in a repeat call are never
            // attached.
            if (this.pubSubClientSignalR != null)
            {
                if (allowMultipleStarts)
                {
                    return;
                }

                throw new InvalidOperationException("Multiple (subsequent) start attempts of the PubSub service detected.");
            }

            this.pubSubClientSignalR = new PubSubClientSignalR(this.baseUrl, true, 3000, false, 2, 30000);
            this.pubSubClientSignalR.GenericErrorAction = genericError;
            // Each handler is attached only when given, so a null argument leaves that event
            // without a subscriber from this class.
            if (closeHandler != null)
            {
                this.pubSubClientSignalR.CloseEvent += closeHandler;
            }

            if (connectHandler != null)
            {
                this.pubSubClientSignalR.ConnectedEvent += connectHandler;
            }

            if (connectionSlowHandler != null)
            {
                this.pubSubClientSignalR.ConnectionSlowEvent += connectionSlowHandler;
            }

            if (notifyHandler != null)
            {
                this.pubSubClientSignalR.NotifyEvent += notifyHandler;
            }

            if (publishFailedHandler != null)
            {
                this.pubSubClientSignalR.PublishFailedEvent += publishFailedHandler;
            }

            if (reconnectedHandler != null)
            {
                this.pubSubClientSignalR.ReconnectedEvent += reconnectedHandler;
            }

            if (errorHandler != null)
            {
                this.pubSubClientSignalR.ErrorEvent += errorHandler;
            }

            // The start task is not awaited, so Start returns at once; the continuation only logs
            // when the client reports that it is not started.
            this.pubSubClientSignalR.Start().ContinueWith(
                task =>
                {
                    if (!task.IsCompleted || (task.IsCompleted && !this.pubSubClientSignalR.IsStarted))
                    {
                        LoggerSupport.Write(
                            TraceEventType.Error,
                            EventIds.PublishSubscribeService,
                            "Publish Subscribe",
                            "Failed to open connection to: " + this.baseUrl);
                    }
                });
        }

        public void Subscribe(string topic, bool waitForConnection = false)
        {
            // With waitForConnection, this waits at most 20 * 1000 ms = 20 seconds for the start
            // task; after a timeout it subscribes anyway and does not report the timeout.
            if (waitForConnection && !this.pubSubClientSignalR.StartTask.IsCompleted)
            {
                this.pubSubClientSignalR.StartTask.Wait(20 * 1000);
            }

            this.pubSubClientSignalR.Subscribe(topic, null, true);
        }

        /// <summary>
        /// Same as the plain overload, except that received is passed to the client along with the
        /// topic.
        /// </summary>
        public void Subscribe(string topic, Action<NotificationData> received, bool waitForConnection = false)
        {
            if (waitForConnection && !this.pubSubClientSignalR.StartTask.IsCompleted)
            {
                this.pubSubClientSignalR.StartTask.Wait(20 * 1000);
            }

            this.pubSubClientSignalR.Subscribe(topic, received, true);
        }

        /// <summary>
        /// The message copies Topic, Content, OriginatorId and JsonContent from the notification
        /// inside the pool task, so those properties are read after this method has returned.
        /// </summary>
        public void Publish(IEntityNotification notification, bool waitForConnection = false)
        {
            if (waitForConnection && !this.pubSubClientSignalR.StartTask.IsCompleted)
            {
                this.pubSubClientSignalR.StartTask.Wait(20 * 1000);
            }

            // The task is not kept, so the caller never learns whether sending succeeded or threw.
            Task.Run(
                () =>
                this.pubSubClientSignalR.Publish(new PubSubMessage { Topic = notification.Topic, Content = notification.Content, OriginatorId = notification.OriginatorId, JsonContent = notification.JsonContent }));
        }

        internal void Publish(string topic, string jsonContent, string content, string originatorId, bool waitForConnection = false)
        {
            if (waitForConnection && !this.pubSubClientSignalR.StartTask.IsCompleted)
            {
                this.pubSubClientSignalR.StartTask.Wait(20 * 1000);
            }

            Task.Run(
                () =>
                    this.pubSubClientSignalR.Publish(
                        new PubSubMessage() { Topic = topic, JsonContent = jsonContent, Content = content, OriginatorId = originatorId }));
        }

        /// <summary>
        /// Sends only the topic and content; OriginatorId and JsonContent stay unset in the
        /// message.
        /// </summary>
        public void Publish(string topic, string content, bool waitForConnection = false)
        {
            if (waitForConnection && !this.pubSubClientSignalR.StartTask.IsCompleted)
            {
                this.pubSubClientSignalR.StartTask.Wait(20 * 1000);
            }

            Task.Run(() => this.pubSubClientSignalR.Publish(new PubSubMessage { Topic = topic, Content = content }));
        }

        /// <summary>
        /// Does nothing when the client was never started or has already been stopped.
        /// </summary>
        public void Stop()
        {
            if (this.pubSubClientSignalR != null)
            {
                try
                {
                    this.pubSubClientSignalR.Stop();
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    // Runs even when Stop throws, so the next Start creates a new client instead
                    // of hitting the multiple-start check.
                    this.pubSubClientSignalR = null;
                }
            }
        }
    }
}
