/*
 * Reports faults added to or deleted from a module. Added passes one fault id and Deleted passes
 * many. Both go through the constructor's params array into a FaultIds list before JsonifyMe runs,
 * and Parse reads the result back with UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable CA1707 // Identifiers should not contain underscores

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class ModuleFaultNotification : TimeStampEntityNotification
  {
    public const string AddedTopic = "ModuleFaultAdded 6A1DBD65-69EE-44D0-A7DB-755F7D68BC1B";
    public const string DeletedTopic = "ModuleFaultsDeleted 8026A814-ADDF-40F1-A737-2C119266F906";

    /// <summary>
    /// faultIds is last because it is a params array, which lets Added pass its single id in that
    /// slot.
    /// </summary>
    [JsonConstructor]
    protected ModuleFaultNotification(int moduleId, byte[] timestamp, string? topic = null, params int[] faultIds)
      : base(timestamp, topic)
    {
      ModuleId = moduleId;
      FaultIds = faultIds.ToList();
      JsonifyMe();
    }

    public int ModuleId { get; private set; }
    public IEnumerable<int> FaultIds { get; private set; }

    public static ModuleFaultNotification Parse(NotificationData data)
    {
      return UnJsonify<ModuleFaultNotification>(data);
    }

    public static ModuleFaultNotification Added(int moduleFaultId, byte[] timestamp, int moduleId)
    {
      return new ModuleFaultNotification(moduleId, timestamp, AddedTopic, moduleFaultId);
    }

    public static ModuleFaultNotification Deleted(IEnumerable<int> moduleFaultIds, int moduleId)
    {
      // Runs the ids through NullAsEmpty and ToArray to fill the params slot, and sends an empty
      // timestamp.
      return new ModuleFaultNotification(moduleId, new byte[] { }, DeletedTopic, moduleFaultIds.NullAsEmpty().ToArray());
    }
  }
}
