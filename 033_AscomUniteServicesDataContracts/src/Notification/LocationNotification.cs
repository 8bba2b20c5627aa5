/*
 * Describes location changes as notifications. Each static factory picks a topic and fills the
 * fields that topic uses. The protected constructor passes the timestamp, the topic and a string
 * to the base class, then calls JsonifyMe; that string is built by Encode from the id and
 * timestamp and tagged by AddSerializationIdentifier with SerializationIdentifier. Parse rebuilds
 * an instance from NotificationData. It uses JsonContent when present, and otherwise passes
 * Content through TrimSerializationIdentifier with the same identifier.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class LocationNotification : TimeStampEntityNotification
  {
    public const string AddedTopic = "LocationAdded 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string UpdatedTopic = "LocationUpdated 843A9F6D-D114-4E8D-8684-DDA5D731CBEA";
    public const string DeletedTopic = "LocationDeleted 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string MovedTopic = "LocationMoved 37384E7A-8AE1-4CEA-A6E9-AB2F941DF8D7";
    public const string SerializationIdentifier = "{1A5F8523-E6E9-4B92-AA0D-6787FFC0FB9A}";

    /// <summary>
    /// Serves both the factories and JSON deserialization, so the legacy Content string is rebuilt
    /// from locationId and timestamp whichever way the object is created.
    /// </summary>
    [JsonConstructor]
    protected LocationNotification(
      int locationId, 
      byte[] timestamp, 
      string? topic = null, 
      int? newParentId = null,
      int[]? addedLocationIds = null)
      : base(timestamp, topic, AddSerializationIdentifier(SerializationIdentifier, Encode(locationId, timestamp)))
    {
      LocationId = locationId;
      NewParentId = newParentId;
      AddedLocationIds = addedLocationIds;
      // JsonifyMe comes after all three properties are set; add any new assignment above it.
      JsonifyMe();
    }

    public int? NewParentId {
      get;
      private set;
    }
    public IEnumerable<int>? AddedLocationIds { get; private set; }

    public static LocationNotification Parse(NotificationData data)
    {
      // Null and empty JsonContent both take the Content path below.
      if (!string.IsNullOrEmpty(data.JsonContent))
      {
        return UnJsonify<LocationNotification>(data);
      }

      // The Content path yields only an id and a timestamp, so the rebuilt notification has no
      // topic, NewParentId or AddedLocationIds.
      var parsed = Parse<int, byte[]>(
        TrimSerializationIdentifier(SerializationIdentifier, data.Content), nameof(LocationNotification));
      return new LocationNotification(parsed.Item1, parsed.Item2);
    }

    public int LocationId { get; private set; }

    public static LocationNotification Added(params int[] locationIds)
    {
      // Added carries no single location: LocationId is 0 and the timestamp is empty, and the ids
      // go to AddedLocationIds. For example, Added(3, 5) gives AddedLocationIds {3, 5}, held in
      // the caller's own array.
      return new LocationNotification(0, new byte[] { }, AddedTopic, addedLocationIds: locationIds);
    }

    public static LocationNotification Updated(int locationId, byte[] timestamp)
    {
      return new LocationNotification(locationId, timestamp, UpdatedTopic);
    }

    public static LocationNotification Deleted(int locationId)
    {
      // Deleted takes no timestamp, so it sends an empty array.
      return new LocationNotification(locationId, new byte[] { }, DeletedTopic);
    }

    public static LocationNotification Moved(int locationId, byte[] timestamp, int newParentId)
    {
      // Moved is the only factory that sets NewParentId.
      return new LocationNotification(locationId, timestamp, MovedTopic, newParentId);
    }
  }
}
