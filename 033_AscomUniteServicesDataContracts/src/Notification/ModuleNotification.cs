/*
 * Describes module lifecycle and state events as timestamped notifications. Each factory picks a
 * topic and fills siteId or moduleState as the event needs; the constructor stores them and calls
 * JsonifyMe, and Parse restores the instance with UnJsonify. No factory sets both SiteId and
 * ModuleState, and SyncCompleted sets neither.
 */
using Newtonsoft.Json;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class ModuleNotification : TimeStampEntityNotification
  {
    public const string UpdatedTopic = "ModuleUpdated 76B2CBE1-C676-4F16-AADD-6B32DC8D7066";
    public const string CapabilityUpdatedTopic = "CapabilityUpdated DC18F967-DB23-4EFF-9FB6-12AA7EB5F8C2";
    public const string StateUpdatedTopic = "ModuleStateUpdated E635BD46-A830-4786-8F89-4E222F94962F";
    public const string AddedTopic = "ModuleAdded 930E038E-B330-4C4A-A46B-C4C39282793E";
    public const string DeletedTopic = "ModuleDeleted 34C3CED2-150A-4F64-928A-F398B4068301";
    public const string SyncCompletedTopic = "SyncCompleted 8C0BA627-A63C-44EC-BF37-A4B3340D1CA4";

    /// <summary>
    /// siteId comes before moduleState, so StateUpdated and SyncCompleted name their later
    /// arguments to skip it.
    /// </summary>
    [JsonConstructor]
    protected ModuleNotification(int moduleId, byte[] timestamp, int? siteId = null, ModuleStateDataContract? moduleState = null, string? topic = null)
      : base(timestamp, topic)
    {
      ModuleId = moduleId;
      SiteId = siteId;
      ModuleState = moduleState;
      JsonifyMe();
    }

    public static ModuleNotification Parse(NotificationData data)
    {
      return UnJsonify<ModuleNotification>(data);
    }

    public int ModuleId { get; private set; }
    public int? SiteId { get; private set; }
    public ModuleStateDataContract? ModuleState { get; private set; }

    public static ModuleNotification Added(int moduleId, int siteId, byte[] timestamp)
    {
      return new ModuleNotification(moduleId, timestamp, siteId, topic: AddedTopic);
    }

    public static ModuleNotification Updated(int moduleId, int siteId, byte[] timestamp)
    {
      return new ModuleNotification(moduleId, timestamp, siteId, topic: UpdatedTopic);
    }

    /// <summary>
    /// Takes no timestamp and sends an empty array, but still carries the site id.
    /// </summary>
    public static ModuleNotification Deleted(int moduleId, int siteId)
    {
      return new ModuleNotification(moduleId, new byte[] { }, siteId, topic: DeletedTopic);
    }

    public static ModuleNotification CapabilityUpdated(int moduleId, int siteId, byte[] timestamp)
    {
      return new ModuleNotification(moduleId, timestamp, siteId, topic: CapabilityUpdatedTopic);
    }

    /// <summary>
    /// The only factory that sets ModuleState; SiteId stays null here.
    /// </summary>
    public static ModuleNotification StateUpdated(int moduleId, ModuleStateDataContract state, byte[] timestamp)
    {
      return new ModuleNotification(moduleId, timestamp, moduleState: state, topic: StateUpdatedTopic);
    }

    /// <summary>
    /// Carries only the module id, with no timestamp, site or state.
    /// </summary>
    public static ModuleNotification SyncCompleted(int moduleId)
    {
      return new ModuleNotification(moduleId, new byte[] { }, topic: SyncCompletedTopic);
    }
  }
}
