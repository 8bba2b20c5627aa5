/*
 * Describes organization changes as timestamped notifications. Factories choose a topic and fill
 * only the fields it needs, the constructor stores them and calls JsonifyMe, and Parse reads them
 * back with UnJsonify.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class OrganizationNotification : TimeStampEntityNotification
  {
    public const string AddedTopic = "OrganizationAdded 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string UpdatedTopic = "OrganizationUpdated 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string DeletedTopic = "OrganizationDeleted 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string MovedTopic = "OrganizationMoved 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";

    [JsonConstructor]
    protected OrganizationNotification(
      int organizationId, 
      byte[] timestamp, 
      string? topic = null, 
      int? newParentId = null,
      int[]? addedOrganizationIds = null)
      : base(timestamp, topic)
    {
      OrganizationId = organizationId;
      NewParentId = newParentId;
      AddedOrganizationIds = addedOrganizationIds;
      // JsonifyMe runs after all three properties are set.
      JsonifyMe();
    }

    public int OrganizationId { get; private set; }
    public int? NewParentId { get; private set; }
    public IEnumerable<int>? AddedOrganizationIds { get; private set; }

    public static OrganizationNotification Parse(NotificationData data)
    {
      return UnJsonify<OrganizationNotification>(data);
    }

    public static OrganizationNotification Added(params int[] organizationIds)
    {
      // Carries no single organization: OrganizationId is 0 and the ids go to AddedOrganizationIds
      // in the caller's own array. The timestamp here is null, with the null-forgiving operator
      // suppressing the nullable warning, while Deleted sends an empty array.
      return new OrganizationNotification(0, null!, topic:AddedTopic, addedOrganizationIds: organizationIds);
    }

    public static OrganizationNotification Updated(int orgId, byte[] timestamp)
    {
      return new OrganizationNotification(orgId, timestamp, UpdatedTopic);
    }

    public static OrganizationNotification Deleted(int orgId)
    {
      // Takes no timestamp and sends an empty array.
      return new OrganizationNotification(orgId, new byte[] { }, DeletedTopic);
    }

    public static OrganizationNotification Moved(int orgId, byte[] timestamp, int newParent)
    {
      // The only factory that sets NewParentId; for example, Moved(4, ts, 9) gives OrganizationId
      // 4 and NewParentId 9.
      return new OrganizationNotification(orgId, timestamp, MovedTopic, newParent);
    }
  }
}
