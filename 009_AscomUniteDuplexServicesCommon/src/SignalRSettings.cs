/*
 * Compile-time constants for pub/sub code: the hub name, its publish method and notify event
 * names, an originator id and a ping interval.
 */
namespace Ascom.Unite.DuplexServices.Common
{
    #region Using

    #endregion

    public static class SignalRSettings
    {
        public const string HubName = "PubSubHub";
        public const string HubPublishMethod = "Publish";
        public const string HubNotifyEvent = "pubSubNotify";
        public const string HubOriginatorId = "7287B956-6777-4A82-8234-9BC0D6595542";
        public const int PingInterval = 30000;
    }
}
