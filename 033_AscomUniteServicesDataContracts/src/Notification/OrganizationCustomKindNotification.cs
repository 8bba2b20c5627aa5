/*
 * Announces changes to organization custom kinds as a batch of ids. Each static factory takes a
 * params array and pairs it with one topic, and the constructor copies the ids into a list before
 * calling JsonifyMe. Parse reads the notification back with UnJsonify only, and no timestamp is
 * carried.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class OrganizationCustomKindNotification : EntityNotificationBase
  {
    public const string AddedTopic = "OrganizationCustomKindAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E";
    public const string UpdatedTopic = "OrganizationCustomKindUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
    public const string DeletedTopic = "OrganizationCustomKindDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";
    /// <summary>
    /// InUseTopic and NotInUseTopic share their suffix with UpdatedTopic, so the leading word
    /// separates these three.
    /// </summary>
    public const string InUseTopic = "OrganizationCustomKindInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";
    public const string NotInUseTopic = "OrganizationCustomKindNotInUse 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

    /// <summary>
    /// ToList is called directly on the ids, so they must not be null; ToList throws on null.
    /// Called with no arguments, a params factory such as Added() passes an empty array and the
    /// notification carries an empty list.
    /// </summary>
    [JsonConstructor]
    protected OrganizationCustomKindNotification(
      IEnumerable<int> organizationCustomKindIds,
      string? topic = null)
      : base(topic)
    {
      // The copy means later changes to the caller's array do not reach OrganizationCustomKindIds.
      OrganizationCustomKindIds = organizationCustomKindIds.ToList();

      JsonifyMe();
    }

    public IEnumerable<int> OrganizationCustomKindIds { get; private set; }

    public static OrganizationCustomKindNotification Parse(NotificationData data)
    {
      return UnJsonify<OrganizationCustomKindNotification>(data);
    }

    /// <summary>
    /// All five factories build the same payload; only the topic differs.
    /// </summary>
    public static OrganizationCustomKindNotification Added(params int[] organizationCustomKindIds)
    {
      return new OrganizationCustomKindNotification(organizationCustomKindIds, AddedTopic);
    }

    public static OrganizationCustomKindNotification Updated(params int[] organizationCustomKindIds)
    {
      return new OrganizationCustomKindNotification(organizationCustomKindIds, UpdatedTopic);
    }

    public static OrganizationCustomKindNotification Deleted(params int[] organizationCustomKindIds)
    {
      return new OrganizationCustomKindNotification(organizationCustomKindIds, DeletedTopic);
    }

    public static OrganizationCustomKindNotification InUse(params int[] organizationCustomKindIds)
    {
      return new OrganizationCustomKindNotification(organizationCustomKindIds, InUseTopic);
    }

    public static OrganizationCustomKindNotification NotInUse(params int[] organizationCustomKindIds)
    {
      return new OrganizationCustomKindNotification(organizationCustomKindIds, NotInUseTopic);
    }
  }
}
