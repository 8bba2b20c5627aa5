/*
 * Holds the criteria for a user search: server endpoint, organizations, main device module
 * category and capability flags, module membership, device types, competence titles and functional
 * phone inclusion. It also holds a nested ConverterKind enum whose value travels as Converter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UserSearchFilterDataContract
    {
        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }

        [DataMember]
        public bool NoOrganization { get; set; }

        [DataMember]
        public int MainDeviceModuleCategoryId { get; set; }

        [DataMember]
        public bool MulticastCapableMainDevice { get; set; }

        [DataMember]
        public bool MessageCapableMainDevice { get; set; }

        [DataMember]
        public IEnumerable<int> MemberOfModuleIds { get; set; }

        [DataMember]
        public IEnumerable<int> DeviceTypeWithCategoryIds { get; set; }

        /// <summary>
        /// When unset, this field defaults to 0, which is Normal.
        /// </summary>
        [DataMember]
        public ConverterKind Converter {get; set;}

        [DataMember]
        public bool IncludeFunctionalPhones { get; set; }

        [DataMember]
        public bool IncludeFunctionalPhonesInDeviceAddresses { get; set; }

        [DataMember]
        public IEnumerable<int> CompetenceTitleIds { get; set; }

        /// <summary>
        /// The values run from Normal 0 through Small 4. The four aliases reuse 3, 1, 2 and 4, and
        /// Full continues from MeetingAnonymous, so Full is 5 and AlertRecipient is 10. An alias
        /// equals its target, so a switch cannot list both names. Inserting a member before Full
        /// shifts every later number.
        /// </summary>
        public enum ConverterKind
        {
            Normal,
            IdNameAndCallIdOnly,
            IdNameCallIdAndImageOnly,
            EverythingButImage,
            Small,
            Standard = EverythingButImage,
            MessagingForwardTo = IdNameAndCallIdOnly,
            MessagingSendTo = IdNameCallIdAndImageOnly,
            MeetingAnonymous = Small,
            Full,
            And,
            Exist,
            MembersSearch,
            LocationUserModel,
            AlertRecipient,
        }
    }
}
