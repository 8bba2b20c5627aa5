/*
 * Announces that a set of organizations changed for one integration. Both factories copy the ids
 * into an array with ToArray and pair them with IntegrationId and a topic. The constructor stores
 * them and calls JsonifyMe, and Parse restores them with UnJsonify.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class OrganizationsNotification : EntityNotificationBase
  {
    public const string EventLocationRelationsUpdatedTopic = "EventLocationRelationsForOrganizationsUpdated 4D005C3C-4931-4D13-8686-9DE25BCACD8D";
    public const string OrganizationsUpdatedTopic = "OrganizationsUpdated CFE13CAD-F0DA-492D-B664-7C13CF10A6BA";

    /// <summary>
    /// Keeps the array it is given; the factories' ToArray call is what gives each notification its
    /// own copy of the ids.
    /// </summary>
    [JsonConstructor]
    protected OrganizationsNotification(int[] organizationIds, int integrationId, string? topic = null)
      : base(topic)
    {
      OrganizationIds = organizationIds;
      IntegrationId = integrationId;

      JsonifyMe();
    }

    public static OrganizationsNotification Parse(NotificationData data)
    {
      return UnJsonify<OrganizationsNotification>(data);
    }

    public IEnumerable<int> OrganizationIds { get; private set; }
    public int IntegrationId { get; private set; }

    public static OrganizationsNotification EventLocationRelationsUpdated(IEnumerable<int> orgIds, int integrationId)
    {
      return new OrganizationsNotification(orgIds.ToArray(), integrationId, EventLocationRelationsUpdatedTopic);
    }

    public static OrganizationsNotification OrganizationsUpdated(IEnumerable<int> orgIds, int integrationId)
    {
      return new OrganizationsNotification(orgIds.ToArray(), integrationId, OrganizationsUpdatedTopic);
    }
  }
}
