/*
 * Describes one client view: its type, whether it is the default, its priority sort value and its
 * priority filter. EventViewClientSettingsDataContract holds these in its Views collection.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    public class ViewDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int EventViewClientSettings_Id { get; set; }

        [DataMember]
        public ViewTypeDataContract Type { get; set; }

        [DataMember]
        public virtual bool IsDefault { get; set; }

        [DataMember]
        public virtual int PrioritySort { get; set; }

        [DataMember]
        public virtual ClientEventPriorityFilterEnumDataContract PriorityFilter { get; set; }
    }
}
