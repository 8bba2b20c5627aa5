/*
 * Carries the full user record passed between services: identity, contact data, device addresses,
 * group memberships, site, organization links and availability. Only members marked DataMember are
 * serialized. The password and PIN hash fields, ExistsOnModule and LastSyncedAvatarUrl are plain
 * properties that stay in the process that set them. HasEncryptedPin links the two: it is
 * transmitted, but where PinHash is set its value is computed from that hash.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class UserDataContract : IDataContract, IDataExtension
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Pin { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public bool HasPassword { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public ServerEndpointDataContract ServerEndpoint { get; set; }

        [DataMember]
        public string SidAd { get; set; }

        /// <summary>
        /// No collection here has an initializer, so any sequence left unset by the sender or the
        /// creating code stays null and must be checked before enumerating.
        /// </summary>
        [DataMember]
        public IEnumerable<DiversionDataContract> Diversions { get; set; }

        [DataMember]
        public int UusId { get; set; }

        [DataMember]
        public int IpDectId { get; set; }

        [DataMember]
        public IEnumerable<DeviceAddressDataContract> DeviceAddresses { get; set; }

        [DataMember]
        public DeviceAddressDataContract MainDeviceAddress { get; set; }

        [DataMember]
        public IEnumerable<DeviceTypeWithCategoryDataContract> SharedDeviceTypeWithCategories { get; set; }

        [DataMember]
        public IEnumerable<DeviceAddressDataContract> SharedDeviceAddresses { get; set; }

        [DataMember]
        public byte[] Image { get; set; }

        [DataMember]
        public string Url { get; set; }

        [DataMember]
        public bool HasImage { get; set; }

        [DataMember]
        public IEnumerable<int> Organizations { get; set; }

        [DataMember]
        public bool IsHidden { get; set; }

        [DataMember]
        public IEnumerable<string> OrganizationsByName { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> MessagingGroups { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> SettingsGroups { get; set; }

        [DataMember]
        public IEnumerable<MessagingGroupDataContract> AccessGroups { get; set; }

        [DataMember]
        public string EmployeeId { get; set; }

        [DataMember]
        public CompetenceTitleDataContract CompetenceTitle { get; set; }

        /// <summary>
        /// The attribute marks the value as an email address for data-annotation consumers;
        /// serialization ignores it, so any string travels unchanged.
        /// </summary>
        [DataMember]
        [DataType(DataType.EmailAddress, ErrorMessage = "Email address is not valid")]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Without DataMember these four are left out by data contract serialization, so a
        /// deserialized instance has them null and only in-process code fills them.
        /// </summary>
        public string PasswordHash { get; set; }
        public string PasswordSalt { get; set; }
        public string PasswordHash2 { get; set; }
        public string PinHash { get; set; }

        /// <summary>
        /// This flag is derived from PinHash when PinHash is present, otherwise from the received
        /// value. Clients learn whether a PIN exists without receiving the hash.
        /// </summary>
        private bool _hasEncryptedPin;

        [DataMember]
        public bool HasEncryptedPin
        {
            // With PinHash null it returns the stored field, false by default; PinHash "" gives
            // false and PinHash "abc" gives true, both ignoring the field. Setting the property
            // while PinHash is non-null has no visible effect until PinHash becomes null.
            get => PinHash != null ? PinHash.Length > 0 : _hasEncryptedPin;
            // The setter keeps the deserialized value for instances that carry no PinHash.
            set { _hasEncryptedPin = value; }
        }

        public bool ExistsOnModule { get; set; }

        public string LastSyncedAvatarUrl { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        [DataMember]
        public string SipId { get; set; }

        [DataMember]
        public string SipPassword { get; set; }

        [DataMember]
        public int AvailabilityInfo { get; set; }

        [DataMember]
        public DateTimeOffset? AvailabilityInfoTime { get; set; }

        [DataMember]
        public UserAvailabilityInfoDetailsDataContract AvailabilityInfoDetails { get; set; }

        [DataMember]
        public bool HasCollaborationClaim { get; set; }

        [DataMember]
        public string NumericalUserId { get; set; }

        [DataMember]
        public string OpenIdSubject { get; set; }
    }
}
