/*
 * Contract for a shared broker connection. It exposes the underlying IConnection and passes on its
 * lifecycle events, such as shutdown, blocking, recovery and reopening, to subscribers.
 */
using System;

using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace Ascom.Unite.MessageQueue
{
    public interface IMessageBusConnection : IDisposable
    {
        event EventHandler<CallbackExceptionEventArgs> ConnectionCallbackException;

        event EventHandler<ShutdownEventArgs> ConnectionShutdown;

        event EventHandler<ConnectionRecoveryErrorEventArgs> ConnectionRecoveryError;

        event EventHandler<ConnectionBlockedEventArgs> ConnectionBlocked;

        event EventHandler<EventArgs> ConnectionUnblocked;

        event EventHandler<EventArgs> ConnectionRecoverySucceeded;

        event EventHandler<EventArgs> ManualReconnectSucceeded;

        /// <summary>
        /// RpcServer listens for this event and rebuilds its channel and consumer each time it
        /// fires.
        /// </summary>
        event EventHandler<EventArgs> ConnectionReopened;

        IConnection Connection { get; }
    }
}
