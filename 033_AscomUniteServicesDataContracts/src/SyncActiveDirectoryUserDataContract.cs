/*
 * Carries one user read from a directory for import: identity, name and contact fields,
 * credentials, device and membership ids, and flags telling which of its values already exist in
 * the database. Most members are data members sent over the service; MemberOf, Thumbnail,
 * CallIdAttributeDictionary and AdditionalAttributes have no DataMember, so the data contract
 * serializer skips them and a receiver sees null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class SyncActiveDirectoryUserDataContract
    {
        [DataMember]
        public int Id { get; set; }

            /// <summary>
            /// Still serialized, but Obsolete makes each use compile with a warning; the
            /// ActiveDirectoryGroups list further down carries group ids as a list.
            /// </summary>
            [DataMember]
            [Obsolete]
            public int ActiveDirectoryGroupId { get; set; }

            [DataMember]
            public string UserName { get; set; }

            /// <summary>
            /// Password, PasswordHash and PasswordSalt are independent members; nothing in this
            /// class ties the hash to the password, so a sender may fill any of them.
            /// </summary>
            [DataMember]
            public string Password { get; set; }

            [DataMember]
            public string Pin { get; set; }

            [DataMember]
            public string PasswordHash { get; set; }

            [DataMember]
            public string PasswordSalt { get; set; }

            [DataMember]
            public string SidAd { get; set; }

            [DataMember]
            public string FirstName { get; set; }

            [DataMember]
            public string MiddleName { get; set; }

            [DataMember]
            public string LastName { get; set; }

            [DataMember]
            public string Initials { get; set; }

            [DataMember]
            public string EmployeeId { get; set; }

            [DataMember]
            public string Title { get; set; }

            [DataMember]
            public string Email { get; set; }

            [DataMember]
            public string CallId { get; set; }

            [DataMember]
            public string NumberAddress { get; set; }

            [DataMember]
            public SyncActiveDirectoryUserImportStateDataContract Status { get; set; }

            [DataMember]
            public string StatusDescription { get; set; }

            /// <summary>
            /// Nullable, so null stands for a user with no import time set.
            /// </summary>
            [DataMember]
            public DateTime? LastImport { get; set; }

            /// <summary>
            /// Nullable device type ids: null leaves the primary or secondary device type unset.
            /// </summary>
            [DataMember]
            public int? DeviceTypeWithCategoryId { get; set; }

            [DataMember]
            public string SecondaryNumberAddress { get; set; }

            [DataMember]
            public int? SecondaryDeviceTypeWithCategoryId { get; set; }

            /// <summary>
            /// Each AlreadyExist flag defaults to false, so a false value alone does not show that
            /// a database check was made.
            /// </summary>
            [DataMember]
            public bool SecondaryDeviceWithCallIdAlreadyExistInDatabase { get; set; }

            [DataMember]
            public int? ModuleId { get; set; }

            /// <summary>
            /// None of the lists is initialized here; each stays null until set, so readers must
            /// handle null as well as empty.
            /// </summary>
            [DataMember]
            public List<int> DefaultSharedDeviceTypeWithCategoryIds { get; set; }

            [DataMember]
            public List<int> DefaultOrganizationIds { get; set; }

            [DataMember]
            public List<Guid> AccessRightGroups { get; set; }

            [DataMember]
            public List<int> CompetenceCredentialIds { get; set; }

            [DataMember]
            public List<int> SettingsGroups { get; set; }

            [DataMember]
            public List<int> ActiveDirectoryGroups { get; set; }

            /// <summary>
            /// A public field rather than a property, and without DataMember, so it is not sent.
            /// </summary>
            public List<string> MemberOf;
            [DataMember]
            public bool SidAlreadyExistInDatabase { get; set; }

            [DataMember]
            public bool UsernameAlreadyExistInDatabase { get; set; }

            [DataMember]
            public bool DeviceWithCallIdAlreadyExistInDatabase { get; set; }

            [DataMember]
            public bool UserWithCallIdAlreadyExistInDatabase { get; set; }

            [DataMember]
            public bool HasImage { get; set; }

            [DataMember]
            public string SipId { get; set; }

            [DataMember]
            public string SipPassword { get; set; }

            [DataMember]
            public string NumericalUserId { get; set; }

            [DataMember]
            public bool NumericalUserIdAlreadyExistInDatabase { get; set; }

            /// <summary>
            /// The image bytes are not sent; HasImage is the only serialized hint of an image.
            /// </summary>
            public byte[] Thumbnail { get; set; }

            /// <summary>
            /// Keyed by a data contract object, so lookups rely on that type's Equals and
            /// GetHashCode.
            /// </summary>
            public Dictionary<CallIdAttributeContainerDataContract, string> CallIdAttributeDictionary;

            public Dictionary<string, string> AdditionalAttributes { get; set; } 

            [DataMember]
            public List<SyncActiveDirectoryUserExtraDeviceDataContract> ExtraDevices{ get; set;}
    }
}
