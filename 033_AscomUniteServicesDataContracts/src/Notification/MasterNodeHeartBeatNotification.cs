/*
 * Carries a master node name as a heartbeat notification: HeartBeat builds one on HeartBeatTopic,
 * and Parse reads it back only through UnJsonify, with no Content fallback.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class MasterNodeHeartBeatNotification : EntityNotificationBase
  {
    public const string HeartBeatTopic = "HeartBeatTopic 8DCD494C-9A7A-40F0-BDE9-6AD7E93FD1D6";

    [JsonConstructor]
    protected MasterNodeHeartBeatNotification(string masterNode, string? topic = null)
      : base(topic)
    {
      MasterNode = masterNode;
      // Runs after MasterNode is set.
      JsonifyMe();
    }
    public string MasterNode { get; private set; }

    public static MasterNodeHeartBeatNotification Parse(NotificationData data)
    {
      return UnJsonify<MasterNodeHeartBeatNotification>(data);
    }

    public static MasterNodeHeartBeatNotification HeartBeat(string masterNode)
    {
      return new MasterNodeHeartBeatNotification(masterNode, HeartBeatTopic);
    }
  }
}
