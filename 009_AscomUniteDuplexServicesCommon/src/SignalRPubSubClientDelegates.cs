/*
 * Holds only nested delegate types, with no state or logic, giving the callback signatures for
 * pub/sub client observers.
 */
namespace Ascom.Unite.DuplexServices.Common
{
    #region Using

    using System;

    #endregion

    /// <summary>
    /// Observer pattern
    /// </summary>
    public class SignalRPubSubClientDelegates
    {
        /// <summary>
        /// Notify and publish-failed handlers both receive the sender plus the message concerned.
        /// </summary>
        public delegate void OnNotifyHandler(Object sender, PubSubMessage args);
        public delegate void OnPublishFailedHandler(object sender, PubSubMessage args);
        public delegate void OnErrorHandler(Exception exception);
        public delegate void OnCloseHandler(Object sender);
        /// <summary>
        /// The ping handler alone takes no arguments, not even a sender.
        /// </summary>
        public delegate void OnPingReceivedHandler();
        public delegate void OnConnectionSlowHandler(Object sender);
        public delegate void OnReConnectedHandler(Object sender);
        public delegate void OnConnectedHandler(Object sender);
    }
}
