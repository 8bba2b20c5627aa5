/*
 * Queue names for publish/subscribe delivery, shared as constants between services.
 */
namespace Ascom.Unite.MessageQueue.CommonNames
{
    public static class PubSubQueues
	{
		public const string ConnectDriverEvent = "Unite.Connect.Driver.Notification.Event";
		public const string ConnectRedirectionUpdates = "Unite.Connect.Redirection.Updates";
	}
}
