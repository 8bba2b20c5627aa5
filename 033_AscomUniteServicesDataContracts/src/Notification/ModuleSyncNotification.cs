/*
 * Reports a module's synchronization records as timestamped notifications. Single-record factories
 * wrap their id with Functional.Seq.One, Deleted passes the caller's id sequence, and
 * SourceTopologyDataUpdated passes an empty array. The constructor runs the ids through
 * NullAsEmpty and ToList before JsonifyMe, and Parse reads the result back with UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Functional = Ascom.Unite.UtilityLibrary.Functional;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class ModuleSyncNotification : TimeStampEntityNotification
  {
    public const string AddedTopic = "ModuleSynchronizationAdded C65FE3D4-AFE7-4663-8276-A07256FC79F7";
    public const string UpdatedTopic = "ModuleSynchronizationUpdated 34C3CED2-150A-4F64-928A-F398B4068301";
    public const string CompletedTopic = "ModuleSynchronizationCompleted 895A6AB4-9BFD-40BC-8C41-AD18E3BA94D4";
    public const string DeletedTopic = "ModuleSynchronizationsDeleted 7E775217-5799-4E1C-9A45-B7171336B183";
    public const string SourceTopologyDataUpdatedTopic = "SourceTopologyDataUpdated 56196a58-5a12-4286-a73d-c3d78809650b";

    /// <summary>
    /// Factories pass all four arguments positionally, ids first and module id second, so the
    /// parameter order here must stay in step with them.
    /// </summary>
    [JsonConstructor]
    protected ModuleSyncNotification(IEnumerable<int>? moduleSynchronizationIds, int moduleId, byte[] timestamp, string? topic = null)
      : base(timestamp, topic)
    {
      // ToList gives the notification its own list, so a caller changing its sequence afterwards
      // does not alter ModuleSynchronizationIds.
      var notNullIds = moduleSynchronizationIds.NullAsEmpty().ToList();
      ModuleSynchronizationIds = notNullIds;
      ModuleId = moduleId;
      JsonifyMe();
    }

    public int ModuleId { get; private set; }
    public IEnumerable<int>? ModuleSynchronizationIds { get; private set; }

    public static ModuleSyncNotification Parse(NotificationData data)
    {
      return UnJsonify<ModuleSyncNotification>(data);
    }

    /// <summary>
    /// Added, Updated and Completed build the same payload from one sync id and differ only in
    /// topic.
    /// </summary>
    public static ModuleSyncNotification Added(int moduleSyncId, byte[] timestamp, int moduleId)
    {
      return new ModuleSyncNotification(Functional.Seq.One(moduleSyncId), moduleId, timestamp, AddedTopic);
    }

    public static ModuleSyncNotification Updated(int moduleSyncId, byte[] timestamp, int moduleId)
    {
      return new ModuleSyncNotification(Functional.Seq.One(moduleSyncId), moduleId, timestamp, UpdatedTopic);
    }

    public static ModuleSyncNotification Completed(int moduleSyncId, byte[] timestamp, int moduleId)
    {
      return new ModuleSyncNotification(Functional.Seq.One(moduleSyncId), moduleId, timestamp, CompletedTopic);
    }

    public static ModuleSyncNotification Deleted(IEnumerable<int>? moduleSyncIds, int moduleId)
    {
      // Takes no timestamp and sends an empty array; the parameter type allows a null id sequence.
      return new ModuleSyncNotification(moduleSyncIds, moduleId, new byte[] { }, DeletedTopic);
    }

    public static ModuleSyncNotification SourceTopologyDataUpdated(int moduleId)
    {
      // Carries only the module id, with an empty id array and an empty timestamp.
      return new ModuleSyncNotification(new int[] { }, moduleId, new byte[] { }, SourceTopologyDataUpdatedTopic);
    }
  }
}
