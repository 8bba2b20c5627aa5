using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Full user record. Equality is delegated to DeepEquals, so every comparison depends on how
    /// that helper walks the properties and nested collections listed here.
    /// </summary>
    public class UserContract : IDataContract
    {
        [DataMember]
        public int UusId { get; set; }
        [DataMember]
        public string Pin { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        [Required]
        [DataMember]
        public string Firstname { get; set; }
        [Required]
        [DataMember]
        public string Lastname { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Initials { get; set; }
        /// <summary>
        /// Indicates if the user account has a profile image or an imgage url reference
        /// </summary>
        [DataMember]
        public bool HasImageOrImageUrl { get; set; }
        [DataMember]
        public string CallId { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Middlename { get; set; }
        [DataMember]
        public string SidAd { get; set; }
        [DataMember]
        public string EmployeeId { get; set; }
        /// <summary>
        /// This property has no DataMember attribute. It is set and read in process, and ToString
        /// prints it.
        /// </summary>
        public bool ExistsOnModule { get; set; }
        /// <summary>
        /// Flag that says the user is associated with module residing in the connected site, only one user in unite is flagged at a time, 
        /// i.e. the same unite user is also flagged on all other sites he is also configured on
        /// </summary>
        [DataMember]
        public int? SiteId { get; set; }
        /// <summary>
        /// Should this user be viewable to other users, default value is true
        /// </summary>
        [DataMember]
        public bool IsHidden { get; set; }
        /// <summary>
        /// The users sipId
        /// </summary>
        [DataMember]
        public string SipId { get; set; }
        /// <summary>
        /// The users sipPassword
        /// </summary>
        [DataMember]
        public string SipPassword { get; set; }
        /// <summary>
        /// Groups that define access to arbitrary features
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> AccessRightGroups { get; set; }
        /// <summary>
        /// Id and Name of the groups that the user is been added to
        /// </summary>
        [DataMember]
        public IEnumerable<IdNameContract> Organizations { get; set; }
        [DataMember]
        public IEnumerable<UnitSmall> Units { get; set; }
        [DataMember]
        public IEnumerable<DeviceAddressSmall> DeviceAddresses { get; set; }
        [DataMember]
        public IEnumerable<DeviceTypeWithCategorySmall> SharedDeviceTypeWithCategories { get; set; }
        [DataMember]
        public IEnumerable<DeviceAddressSmall> SharedDeviceAddresses { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> MessagingGroupList { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> SettingsGroupList { get; set; }
        [DataMember]
        public IEnumerable<IdNameContract> AccessGroupList { get; set; }
        [DataMember]
        public CompetenceTitleSmall CompetenceTitle { get; set; }
        [DataMember]
        [DataType(DataType.EmailAddress, ErrorMessage = "Email address is not valid")]
        public string EmailAddress { get; set; }
        /// <summary>
        /// The class has no DataContract attribute, so every public property is serialized;
        /// PinHash and PasswordHash2 are ignored so the hashes stay off the wire.
        /// </summary>
        [IgnoreDataMember]
        public string PinHash { get; set; }
        [IgnoreDataMember]
        public string PasswordHash2 { get; set; }
        [DataMember]
        public bool HasPassword { get; set; }
        [DataMember]
        public int AvailabilityInfo { get; set; }
        /// <summary>
        /// The expiration time of AvailabilityInfo
        /// </summary>
        [DataMember]
        public DateTimeOffset? AvailabilityInfoTime { get; set; }
        [DataMember]
        public AvailabilityInfoDetails AvailabilityDetails { get; set; }
        /// <summary>
        /// Authorized communication services for the user.
        /// </summary>
        [DataMember]
        public IEnumerable<string> AvailabilityCapabilities { get; set; }
        /// <summary>
        /// Indicates if the user possesses a collaboration claim that enables the user to participate in collaborations
        /// </summary>
        [DataMember]
        public bool HasCollaborationClaim { get; set; }
        [DataMember]
        public string NumericalUserId { get; set; }
        [DataMember]
        public string LastSyncedAvatarUrl { get; set; }
        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        /// <summary>
        /// Only some members are printed. A null collection prints its heading line and no entries,
        /// so no null check is needed before calling ForEach.
        /// </summary>
        public override string ToString()
        {
            // The builder starts with seed text, and each AppendLine adds to it in order. Keep
            // this in mind when parsing or comparing the output.
            StringBuilder sb = new StringBuilder($"Id : {Id} Pin : {Pin} UusId : {UusId}");
            sb.AppendLine($"Id : {Id} Pin : {Pin} UusId : {UusId}");
            sb.AppendLine($"Firstname : {Firstname} Lastname : {Lastname} Title : {Title}");
            sb.AppendLine($"Initials : {Initials} CallId : {CallId} Username : {Username}");
            sb.AppendLine($"Middlename : {Middlename} SidAd : {SidAd} EmployeeId : {EmployeeId}");
            sb.AppendLine($"ExistsOnModule : {ExistsOnModule} SidAd : {SiteId}");
            sb.AppendLine($"AccessRightGroups");
            // The null-conditional operator skips enumeration when the collection is null, so a
            // record with no groups still dumps without throwing.
            AccessRightGroups?.ForEach(group => { sb.AppendLine($"{group}"); });
            sb.AppendLine($"Organizations");
            Organizations?.ForEach(org => { sb.AppendLine($"{org}"); });
            sb.AppendLine($"DeviceAddresses");
            DeviceAddresses?.ForEach(da => { sb.AppendLine($"{da}"); });
            return sb.ToString();
        }

        /// <summary>
        /// Two contracts are equal only if DeepEquals treats them as equal. Reference identity is
        /// not the test.
        /// </summary>
        public override bool Equals(object obj)
        {
            return DeepEquals<UserContract>.Instance.Equals(this, obj);
        }

        /// <summary>
        /// Nested type shared with UserContactContract, which references it as
        /// UserContract.DeviceAddressSmall. Any change to it alters both contracts.
        /// </summary>
        public class DeviceAddressSmall
        {
            [DataMember]
            public int Id { get; set; }
            /// <summary>
            /// An enum describing the kind, i.e. Personal, Functional or Shared.
            /// </summary>
            [DataMember]
            public DeviceAddressKind Kind { get; set; }
            /// <summary>
            /// CallId is the internal number that the device address has or is foreseen to have.
            /// </summary>
            [DataMember]
            public string CallId { get; set; }
            [DataMember]
            public string CellularNumber { get; set; }
            [DataMember]
            public string PublicNumber { get; set; }
            [DataMember]
            public string LocalNumber { get; set; }
            [DataMember]
            public string NumberAddress { get; set; }
            [DataMember]
            public string InputNumber { get; set; }
            [DataMember]
            public bool IsUserMainDeviceAddress { get; set; }
            /// <summary>
            /// ModuleId has no DataMember attribute. It is still printed by ToString below.
            /// </summary>
            public int ModuleId { get; set; }
            [DataMember]
            public IdNameContract DeviceTypeWithCategory { get; set; }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder($"Id : {Id} Kind : {Kind} CallId : {CallId}");
                sb.AppendLine($"CellularNumber : {CellularNumber} PublicNumber : {PublicNumber} LocalNumber : {LocalNumber} NumberAddress : {NumberAddress}");
                sb.AppendLine($"InputNumber : {InputNumber} IsMain : {IsUserMainDeviceAddress} ModuleId : {ModuleId}");
                sb.AppendLine($"DeviceTypeWithCategory");
                // A null DeviceTypeWithCategory interpolates as an empty string, leaving a blank
                // line after the heading.
                sb.AppendLine($"{DeviceTypeWithCategory}");
                return sb.ToString();
            }

            public override bool Equals(object obj)
            {
                return DeepEquals<DeviceAddressSmall>.Instance.Equals(this, obj);
            }
        }

        public class DeviceTypeWithCategorySmall
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public CategorySmall Category { get; set; }
            [DataMember]
            public GuidNameContract DeviceType { get; set; }
            [DataMember]
            public int ShareKind { get; set; }
            [DataMember]
            public bool IsShared { get; set; }
        }

        public class CategorySmall
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public string Service { get; set; }
            [DataMember]
            public int ModuleId { get; set; }
        }

        /// <summary>
        /// This type carries DataContract, so DataContractSerializer includes only its DataMember
        /// properties here. Unmarked members added later would not travel.
        /// </summary>
        [DataContract]
        public class AvailabilityInfoDetails
        {
            /// <summary>
            /// Profile id for the user
            /// </summary>
            [DataMember]
            public int ProfileId { get; set; }
            /// <summary>
            /// Lifetime
            /// </summary>
            [DataMember]
            public DateTimeOffset ExpireTime { get; set; }
            /// <summary>
            /// User submitted reason text for the profile
            /// </summary>
            [DataMember]
            public string ReasonText { get; set; }

            /// <summary>
            /// User who is delegated
            /// </summary>
            [DataMember]
            public Delegate Delegate { get; set; }
            /// <summary>
            /// Alert priority threshold
            /// </summary>
            [DataMember]
            public int AlertPriorityThreshold { get; set; }
            /// <summary>
            /// Indicates if voice calls are allowed
            /// </summary>
            [DataMember]
            public bool AllowVoiceCall { get; set; }
            /// <summary>
            /// Indicates if chat is allowed
            /// </summary>
            [DataMember]
            public bool AllowChat { get; set; }
            /// <summary>
            /// Indicates if chat is allowed
            /// </summary>
            [DataMember]
            public int AllowChatEnum { get; set; }
        }

        [DataContract]
        public class Delegate
        {
            [DataMember]
            public int UserId { get; set; }
            [DataMember]
            public string Firstname { get; set; }
            [DataMember]
            public string Lastname { get; set; }
        }

        public class CompetenceTitleSmall
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string Abbreviation { get; set; }
            [DataMember]
            public int? Level { get; set; }

            /// <summary>
            /// A null Name prints as the word null, and a null Level prints as 0. Id 7 with both
            /// unset gives "7, null, 0", which matches a Level that really is 0.
            /// </summary>
            public override string ToString()
            {
                return $"{Id}, {Name ?? "null"}, {Level.GetValueOrDefault()}";
            }
        }

        [DataContract]
        public class UnitSmall
        {
            [DataMember]
            public int UnitId { get; set; }
            [DataMember]
            public string UnitName { get; set; }
            [DataMember]
            public int? DepartmentId { get; set; }
            [DataMember]
            public string DepartmentName { get; set; }
        }

        /// <summary>
        /// The explicit numbers and the EnumMember names both form the wire shape. Serializers that
        /// write names and those that write numbers each depend on one of them, so neither should
        /// be renumbered or renamed.
        /// </summary>
        public enum DeviceAddressKind
        {
            [EnumMember]
            Personal = 0,
            [EnumMember]
            Functional = 1,
            [EnumMember]
            Shared = 2,
            [EnumMember]
            Fixed = 3
        }
    }
}
