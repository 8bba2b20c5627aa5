/*
 * Bundles the global settings list with dismiss reasons and predefined reminders, so one object
 * carries all three; EventViewClientSettingsDataContract holds a collection of these.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class GlobalSettingsDataContract
    {
        [DataMember]
        public ICollection<GlobalSettingDataContract> Settings { get; set; }

        [DataMember]
        public ICollection<DismissReasonDataContract> DismissReasons { get; set; }

        [DataMember]
        public ICollection<PredefinedReminderDataContract> PredefinedReminders { get; set; }
    }
}
