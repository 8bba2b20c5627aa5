/*
 * Announces that a password policy was updated. Updated stores the policy id, site id and
 * timestamp under UpdatedTopic, the constructor calls JsonifyMe once they are set, and Parse reads
 * them back with UnJsonify.
 */
using Newtonsoft.Json;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class PasswordPolicyNotification : TimeStampEntityNotification
  {
    public const string UpdatedTopic = "PasswordPolicyUpdated 5D464D59-97FC-4E20-A1FC-98E62DAB16E2";

    /// <summary>
    /// siteId is a non-nullable int, so every notification of this type carries a site id alongside
    /// the policy id.
    /// </summary>
    [JsonConstructor]
    protected PasswordPolicyNotification(int passwordPolicyId, int siteId, byte[] timestamp, string? topic = null)
      : base(timestamp, topic)
    {
      PasswordPolicyId = passwordPolicyId;
      SiteId = siteId;
      JsonifyMe();
    }

    public static PasswordPolicyNotification Parse(NotificationData data)
    {
      return UnJsonify<PasswordPolicyNotification>(data);
    }

    public int PasswordPolicyId { get; private set; }
    public int SiteId { get; private set; }

    public static PasswordPolicyNotification Updated(int passwordPolicyId, int siteId, byte[] timestamp)
    {
      return new PasswordPolicyNotification(passwordPolicyId, siteId, timestamp, UpdatedTopic);
    }
  }
}
