/*
 * Carries publish/subscribe traffic over a SignalR hub connection and keeps that connection alive.
 * Incoming hub "pubSubNotify" calls go to the base HandleNotify. Queued outgoing messages are sent
 * only while connected, and the Connected state change flushes whatever was queued before. A timer
 * checks that pings on a fixed topic keep arriving and restarts the connection after too many
 * silent periods. An unexpected close triggers a delayed Start when connectOnDisconnect is set,
 * while Stop and Restart set isStoping first so the close they cause does not reconnect.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.DuplexServices.Common;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.DuplexServices.Facades
{
    public class PubSubClientSignalR : PubSubClientBase
    {
        public event SignalRPubSubClientDelegates.OnConnectedHandler ConnectedEvent;
        public event SignalRPubSubClientDelegates.OnPublishFailedHandler PublishFailedEvent;
        public event SignalRPubSubClientDelegates.OnReConnectedHandler ReconnectedEvent;
        public event SignalRPubSubClientDelegates.OnConnectionSlowHandler ConnectionSlowEvent;
        public event SignalRPubSubClientDelegates.OnCloseHandler CloseEvent;
        public event SignalRPubSubClientDelegates.OnErrorHandler ErrorEvent;
        public event SignalRPubSubClientDelegates.OnPingReceivedHandler PingReceivedEvent;

        private readonly object startLock = new object();
        private readonly HubConnection hubConnection;
        private readonly IHubProxy pubSubHubProxy;
        private readonly bool connectOnDisconnect;
        private readonly int connectInterval;
        private readonly Timer timer;
        private readonly TimeSpan interval;
        private readonly int pingCountFailedLimit;
        private readonly bool useLongPolling;
        private int pingCountFailed;
        /// <summary>
        /// Starts as true, so the first tick after the initial connect does not count as a miss.
        /// </summary>
        private bool received = true;
        private Action<Exception> genericErrorAction;
        private bool isStarted;
        private bool isStarting;
        private bool isStoping;
        private Task startTask;

        public PubSubClientSignalR(string baseUrl, bool connectOnDisconnect = true, int connectInterval = 3000, bool useLongPolling = false, int messageLostLimit = 2, int pingInterval = SignalRSettings.PingInterval)
        {
            this.connectOnDisconnect = connectOnDisconnect;
            this.connectInterval = connectInterval;
            this.useLongPolling = useLongPolling;
            hubConnection = new HubConnection(baseUrl + "/PubSubHub");
            hubConnection.StateChanged += HubConnectionOnStateChanged;
            hubConnection.ConnectionSlow += HubConnectionOnConnectionSlow;
            hubConnection.Reconnected += HubConnectionOnReconnected;
            hubConnection.Closed += HubConnectionOnClosed;
            hubConnection.Error += HubOnError;
            pubSubHubProxy = hubConnection.CreateHubProxy("PubSubHub");
            pubSubHubProxy.On<PubSubMessage>("pubSubNotify", HandleNotify);
            // The check period is the ping interval plus five seconds of slack, so a ping that
            // arrives a little late still falls inside the period.
            interval = TimeSpan.FromMilliseconds(pingInterval + 5000);
            pingCountFailedLimit = messageLostLimit;
            // Created disarmed; it is armed on the Connected state change and disarmed by Stop and
            // Restart.
            timer = new Timer(o => PingTimerElapsed(), null, Timeout.Infinite, Timeout.Infinite);
        }

        public HubConnection Connection
        {
            get { return hubConnection; }
        }

        public Action<Exception> GenericErrorAction
        {
            set { genericErrorAction = value; }
        }

        public bool IsStarted
        {
            get { return isStarted; }
        } 
        
        public Task StartTask
        {
            get { return startTask; }
        }

        /// <summary>
        /// Only the first call after construction, Stop, Restart or a close creates a start task;
        /// later calls return that same task.
        /// </summary>
        public Task Start()
        {
            lock (startLock)
            {
                if (!isStarting)
                {
                    isStarting = true;
                    if (useLongPolling)
                    {
                        startTask = hubConnection.Start(new LongPollingTransport());
                    }
                    else
                    {
                        startTask = hubConnection.Start();
                    }
                }
            }
            return startTask;
        }

        /// <summary>
        /// Blocks for up to timeout milliseconds (15000 by default) while holding startLock, so a
        /// concurrent Start waits as well; a timeout surfaces as TaskCanceledException. If a start
        /// is already under way, it returns at once without waiting.
        /// </summary>
        public void StartSync(int timeout = 15000)
        {
            lock (startLock)
            {
                if (!isStarting)
                {
                    isStarting = true;
                    if (useLongPolling)
                    {
                        startTask = hubConnection.Start(new LongPollingTransport());
                    }
                    else
                    {
                        startTask = hubConnection.Start();
                    }
                    if (!startTask.Wait(timeout))
                    {
                        throw new TaskCanceledException("Start Task timed out.");
                    }
                    if (startTask.IsFaulted)
                    {
                        throw new TaskCanceledException("Start Task faulted.", startTask.Exception);
                    }
                    if (startTask.IsCanceled)
                    {
                        throw new TaskCanceledException("Start Task canceled.", startTask.Exception);
                    }
                }
            }
        }

        public override void Stop()
        {
            // The timer is disarmed first so that a tick cannot call Restart during shutdown.
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            isStoping = true;
            startTask = null;
            CloseEvent = null;
            ConnectedEvent = null;
            ConnectionSlowEvent = null;
            base.Stop();
            PublishFailedEvent = null;
            ReconnectedEvent = null;
            hubConnection.Stop(new TimeSpan(0, 0, 0, 5));
            isStarted = false;
            isStarting = false;
        }

        protected override void DoPublish()
        {
            // While not connected, messages stay queued; HubConnectionOnStateChanged calls this
            // again once the connection is Connected.
            if (isStarted)
            {
                List<PubSubMessage> publishMessagesCopy;
                lock (PublishMessages)
                {
                    publishMessagesCopy = new List<PubSubMessage>(PublishMessages);
                    PublishMessages.Clear();
                }

                foreach (var pubSubMessage in publishMessagesCopy)
                {
                    var message = pubSubMessage;
                    // A faulted or canceled send raises PublishFailedEvent with the message, and
                    // the message is not put back on the queue.
                    pubSubHubProxy.Invoke("Publish", pubSubMessage).ContinueWith(task =>
                    {
                        if ((task.IsFaulted || task.IsCanceled) && PublishFailedEvent != null)
                        {
                            PublishFailedEvent(this, message);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Uses the same teardown as Stop but keeps every event subscriber and resets the miss
        /// count before it starts a new connection.
        /// </summary>
        private void Restart()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
            isStoping = true;
            startTask = null;
            pingCountFailed = 0;
            hubConnection.Stop(new TimeSpan(0, 0, 0, 5));
            isStarted = false;
            isStarting = false;
            Start();
        }

        private void HubConnectionOnStateChanged(StateChange stateChange)
        {
            if (stateChange.NewState == ConnectionState.Connected)
            {
                isStarted = true;
                // Removing and then re-adding leaves exactly one ping callback on the topic after
                // each connect, because Subscribe alone would append another one. Passing false
                // means this subscription does not raise NotifyEvent for pings.
                Unsubscribe("Ping requested 7434E411-49D2-4DA6-8459-6C3A00FF689C");
                Subscribe("Ping requested 7434E411-49D2-4DA6-8459-6C3A00FF689C", RecievePing, false);
                // A due time of 0 runs the first check at once and then every interval.
                timer.Change(0, (int)interval.TotalMilliseconds);
                ConnectedEvent?.Invoke(this);
                DoPublish();
            }
        }

        private void HubConnectionOnConnectionSlow()
        {
            ConnectionSlowEvent?.Invoke(this);
        }

        private void HubConnectionOnReconnected()
        {
            ReconnectedEvent?.Invoke(this);
        }

        private void HubOnError(Exception ex)
        {
            ErrorEvent?.Invoke(ex);
        }

        private void HubConnectionOnClosed()
        {
            isStarted = false;
            isStarting = false;
            CloseEvent?.Invoke(this);
            if (!isStoping &&  connectOnDisconnect)
            {
                genericErrorAction?.Invoke(new Exception("HubConnectionOnClosed() - Hubconnection was closed unexpectedly."));
                // Blocks the event thread for connectInterval milliseconds (3000 by default)
                // before reconnecting, since the event is never set.
                new ManualResetEvent(false).WaitOne(connectInterval);
                Start();
            }
            // Reset after the check, so only the close that follows Stop or Restart is treated as
            // intended.
            isStoping = false;
        }

        private void PingTimerElapsed()
        {
            if (isStarted)
            {
                if (received)
                {
                    pingCountFailed = 0;
                }
                else if (pingCountFailedLimit != Timeout.Infinite)
                {
                    // With messageLostLimit 2, a tick with no ping since the previous tick makes
                    // the count 1, and a second such tick makes it 2 and restarts. A limit of
                    // Timeout.Infinite turns restarting off.
                    if (++pingCountFailed >= pingCountFailedLimit)
                    {
                        genericErrorAction?.Invoke(new Exception($"Pub/sub has failed to receive {pingCountFailed} ping messages."));
                        Restart();
                        return;
                    }
                }
            }

            // Cleared on every tick, so the next tick sees true only if a ping arrived in between.
            received = false;
        }

        private void RecievePing(NotificationData data)
        {
            var pingNotification = PingNotification.Parse(data);
            // Only a ping whose originator matches the fixed identifier sets received, and |=
            // keeps an earlier match from being undone by other pings in the same period.
            received |= pingNotification.OriginatorId == "7287B956-6777-4A82-8234-9BC0D6595542";
            if (received)
            {
                PingReceivedEvent?.Invoke();
            }
        }
    }
}
