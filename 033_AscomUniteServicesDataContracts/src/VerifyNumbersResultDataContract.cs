/*
 * Reports whether numbers conflict and lists the strings involved by source: device address
 * numbers, a central phonebook number, assignment role voice numbers and organization names, and
 * user and messaging group call ids.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class VerifyNumbersResultDataContract
    {
        [DataMember]
        public bool HasConflictingNumbers { get; set; }

        /// <summary>
        /// Each collection is null when unset, not empty, since none has an initializer.
        /// </summary>
        [DataMember]
        public ICollection<string> DeviceNumberAddresses { get; set; }

        [DataMember]
        public string CentralPhonebookNumber { get; set; }

        [DataMember]
        public ICollection<string> AssignmentRoleVoiceNumbers { get; set; }

        [DataMember]
        public ICollection<string> AssignmentRoleOrganizationNames { get; set; }

        [DataMember]
        public ICollection<string> UserCallIds { get; set; }

        [DataMember]
        public ICollection<string> MessagingGroupCallIds { get; set; }
    }
}
