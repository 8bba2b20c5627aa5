/*
 * Serializable assignment on an active event: id, level, user, user text, catch-net flag and a
 * byte-array timestamp.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ActiveEventAssignmentDataContract
    {
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Peers read the short wire names (T, L, UI, UT, IC), so renaming a property is harmless
        /// but changing a Name breaks them.
        /// </summary>
        [DataMember(Name = "T")]
        public byte[] Timestamp { get; set; }

        [DataMember(Name = "L")]
        public int Level { get; set; }

        [DataMember(Name = "UI")]
        public int UserId { get; set; }

        [DataMember(Name = "UT")]
        public string UserText { get; set; }

        [DataMember(Name = "IC")]
        public bool IsCatchNet { get; set; }
    }
}
