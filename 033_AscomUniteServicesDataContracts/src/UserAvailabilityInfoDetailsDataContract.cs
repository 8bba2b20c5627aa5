/*
 * Describes a user's availability details: a profile id, an optional expiry, a reason text, a
 * delegate user with names, an alert priority threshold and voice and chat permissions.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UserAvailabilityInfoDetailsDataContract
    {
        [DataMember]
        public int ProfileId { get; set; }

        [DataMember]
        public DateTimeOffset? ExpireTime { get; set; }

        [DataMember]
        public string ReasonText { get; set; }

        /// <summary>
        /// Inside this namespace, Delegate resolves to the class below rather than System.Delegate,
        /// because types of the enclosing namespace take precedence over using directives; a file
        /// importing both namespaces must qualify the name.
        /// </summary>
        [DataMember]
        public Delegate Delegate { get; set; }

        [DataMember]
        public int AlertPriorityThreshold { get; set; }

        [DataMember]
        public bool AllowVoiceCall { get; set; }

        [DataMember]
        public bool AllowChat { get; set; }

        [DataMember]
        public int AllowChatEnum { get; set; }
    }

    [DataContract]
    public class Delegate {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string Firstname { get; set; }

        [DataMember]
        public string Lastname { get; set; }
    }
}
