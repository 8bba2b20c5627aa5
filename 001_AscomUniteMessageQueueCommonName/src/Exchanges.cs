/*
 * Exchange names are kept as compile-time constants so that every publisher and consumer uses
 * identical strings for dead-letter, notification, backplane, logging and Connect exchanges.
 */
namespace Ascom.Unite.MessageQueue.CommonNames
{
	public static class Exchanges
	{
		public const string DeadLetter                  = "Unite.DeadLetter";
		public const string ConnectDriverEvent          = "Unite.Connect.Driver";
      public const string PubSubDefault               = "Unite.Platform.Notifications";
      public const string SignalRBackPlane            = "Unite.Platform.SignalR.Backplane";
      public const string ActivityLogging             = "Unite.Logs.Activity";
      public const string ConnectRedirection          = "Unite.Connect.Redirection";
	}
}
