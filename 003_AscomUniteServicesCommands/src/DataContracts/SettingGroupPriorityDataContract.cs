using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// A settings group with its priority among the settings groups.
    /// </summary>
    [DataContract]
    public class SettingGroupPriorityDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int? SettingGroupPriority { get; set; }

        /// <summary>
        /// A copy of this entry with the name and priority of the updated group; the entry itself
        /// is left unchanged.
        /// </summary>
        public SettingGroupPriorityDataContract GetUpdatedWith(SettingsGroupsNotification.SettingsGroup group)
            => new SettingGroupPriorityDataContract { Id = Id, Name = group.Name, SettingGroupPriority = group.Priority };
    }
}
