/*
 * Announces that a role key was added to or removed from a module. Added and Deleted pair moduleId
 * and roleKey with a topic, the constructor stores them and calls JsonifyMe, and Parse reads the
 * notification back only through UnJsonify.
 */
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
  public class ModuleRoleNotification : EntityNotificationBase
  {
    public const string AddedTopic = "ModuleRoleAdded 40CDDC45-2FAF-4ADD-A382-767078008202";
    public const string DeletedTopic = "ModuleRoleDeleted 40CDDC45-2FAF-4ADD-A382-767078008202";

    private const string SerializationIdentifier = "{40CDDC45-2FAF-4ADD-A382-767078008202}";

    /// <summary>
    /// No timestamp is carried because the base is EntityNotificationBase; the module id and role
    /// key together describe the change, and the topic says whether it was added or removed.
    /// </summary>
    [JsonConstructor]
    protected ModuleRoleNotification(int moduleId, string roleKey, string? topic = null)
      : base(topic)
    {
      ModuleId = moduleId;
      RoleKey = roleKey;
      JsonifyMe();
    }

    public int ModuleId { get; private set; }
    public string RoleKey { get; private set; }

    public static ModuleRoleNotification Parse(NotificationData data)
    {
      return UnJsonify<ModuleRoleNotification>(data);
    }

    public static ModuleRoleNotification Added(int moduleId, string roleKey)
    {
      return new ModuleRoleNotification(moduleId, roleKey, AddedTopic);
    }

    public static ModuleRoleNotification Deleted(int moduleId, string roleKey)
    {
      return new ModuleRoleNotification(moduleId, roleKey, DeletedTopic);
    }
  }
}
