/*
 * Message contract for one notification. Content, OriginatorId and JsonContent are body members.
 * Topic has no MessageBodyMember attribute, so it is not written into the message body.
 */
using System.ServiceModel;

#pragma warning disable CA1034 // Nested types should not be visible
#pragma warning disable CA2211 // Non-constant fields should not be visible

namespace Ascom.Unite.Services.DataContracts.Notification
{
  [MessageContract]
  public class NotificationData
  {
    public const string NotificationAction = "http://ascom.example/Unite/pollingDuplex/notification";

    [MessageBodyMember] public string Content { get; set; }
    [MessageBodyMember] public string OriginatorId { get; set; }
    [MessageBodyMember] public string? JsonContent { get; set; }
    public string? Topic { get; set; }
  }
}
