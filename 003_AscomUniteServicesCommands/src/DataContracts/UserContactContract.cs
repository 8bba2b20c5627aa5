/*
 * Describes a user as returned by a search: identity, names, availability, units, roles, device
 * addresses and voice and messaging numbers, all as serializable properties. Nested types hold the
 * smaller records that the collections carry. Some members reuse nested types from UserContract,
 * while others have their own copies here with the same members. ToString builds a multi-line text
 * of the main fields and some collections. Equals on the outer class and on the two number types
 * hands comparison to the generic DeepEquals helper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.Commands.DataContracts.MessagingGroups;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// UserContactContract is a contract returned by a search, it is not complete, it just contains a bit of the full User object
    /// </summary>
    public class UserContactContract : IDataContract
    {
        [DataMember]
        public int UusId { get; set; }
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
        /// Should this user be viewable to other users, default value is true
        /// </summary>
        [DataMember]
        public bool IsHidden { get; set; }
        /// <summary>
        /// Is the user a shared device (user role)
        /// </summary>
        [DataMember]
        public bool IsSharedDevice { get; set; }
        /// <summary>
        /// The users sipId
        /// </summary>
        [DataMember]
        public string SipId { get; set; }
        /// <summary>
        /// Units uses this class's own nested UnitSmall, which is a separate type from
        /// UserContract.UnitSmall even though both have the same members.
        /// </summary>
        [DataMember]
        public IEnumerable<UnitSmall> Units { get; set; }
        /// <summary>
        /// Both device address lists reuse UserContract.DeviceAddressSmall, so a change to that
        /// nested type also changes the shape of this contract.
        /// </summary>
        [DataMember]
        public IEnumerable<UserContract.DeviceAddressSmall> DeviceAddresses { get; set; }
        [DataMember]
        public IEnumerable<UserContract.DeviceAddressSmall> SharedDeviceAddresses { get; set; }
        /// <summary>
        /// CompetenceTitle uses the copy of CompetenceTitleSmall nested here, not the one in
        /// UserContract.
        /// </summary>
        [DataMember]
        public CompetenceTitleSmall CompetenceTitle { get; set; }
        [DataMember]
        [DataType(DataType.EmailAddress, ErrorMessage = "Email address is not valid")]
        public string EmailAddress { get; set; }
        [DataMember]
        public int AvailabilityInfo { get; set; }
        /// <summary>
        /// The expiration time of AvailabilityInfo
        /// </summary>
        [DataMember]
        public DateTimeOffset? AvailabilityInfoTime { get; set; }
        /// <summary>
        /// The details type is borrowed from UserContract, while AvailabilityInfo and
        /// AvailabilityInfoTime are plain values on this class.
        /// </summary>
        [DataMember]
        public UserContract.AvailabilityInfoDetails AvailabilityInfoDetails { get; set; }
        /// <summary>
        /// Authorized communication services for the user.
        /// </summary>
        [DataMember]
        public IEnumerable<string> AvailabilityCapabilities { get; set; }
        [DataMember]
        public string MessagingCapability { get; set; }
        [DataMember]
        public IEnumerable<VoiceNumber> VoiceNumbers { get; set; }
        [DataMember]
        public IEnumerable<MessagingNumber> MessagingNumbers { get; set; }
        [DataMember]
        public string NumericalUserId { get; set; }
        [DataMember]
        public IEnumerable<AssignedRole> AssignedRoles { get; set; }
        /// <summary>
        /// AssignedUnits shares the UnitSmall type with Units, and each AssignedRole item also
        /// derives from UnitSmall, so all three carry the same unit and department fields.
        /// </summary>
        [DataMember]
        public IEnumerable<UnitSmall> AssignedUnits { get; set; }
        [DataMember]
        public IEnumerable<MessagingGroupMiniContract> MessagingGroups { get; set; }
        [DataMember]
        public IEnumerable<MessagingGroupMiniContract> MessagingGroupAncestors { get; set; }

        /// <summary>
        /// Prints identity and name fields, then a header line for each of Units, VoiceNumbers and
        /// MessagingNumbers, followed by one line per item from that item's own ToString.
        /// </summary>
        public override string ToString()
        {
            // The seed text has no line break, so the first AppendLine continues it: with Id 5 and
            // UusId 7 the first line reads "Id : 5 UusId : 7Id : 5 ".
            StringBuilder sb = new StringBuilder($"Id : {Id} UusId : {UusId}");
            sb.AppendLine($"Id : {Id} ");
            sb.AppendLine($"Firstname : {Firstname} Lastname : {Lastname} ");
            sb.AppendLine($"Initials : {Initials} CallId : {CallId} Username : {Username} ");
            sb.AppendLine($"Middlename : {Middlename} SidAd : {SidAd} EmployeeId : {EmployeeId} ");
            sb.AppendLine($"SidAd : {SidAd}");
            sb.AppendLine($"Units");
            // When a collection is null, the null-conditional skips the loop, so the header line
            // is still written with no entries under it.
            Units?.ForEach(u=>{ sb.AppendLine($"{u}");});
            sb.AppendLine($"VoiceNumbers");
            VoiceNumbers?.ForEach(da=>{ sb.AppendLine($"{da}");});
            sb.AppendLine($"MessagingNumbers");
            MessagingNumbers?.ForEach(da => { sb.AppendLine($"{da}"); });
            return sb.ToString();
        }

        /// <summary>
        /// Equality goes through DeepEquals with the UserContactContract type argument. Its behaviour
        /// depends on that helper.
        /// </summary>
        public override bool Equals(object obj)
        {
            return DeepEquals<UserContactContract>.Instance.Equals(this, obj);
        }

        [DataContract]
        public class VoiceNumber
        {
            [DataMember]
            public string Number { get; set; }
            [DataMember]
            public bool Volatile { get; set; }
            [DataMember]
            public string Type { get; set; }
            [DataMember]
            public bool IsDefault { get; set; }
            /// <summary>
            /// UnitRoleName starts as an empty string, so it stays non-null unless a caller or the
            /// deserializer sets it to null.
            /// </summary>
            [DataMember]
            public string UnitRoleName { get; set; } = string.Empty;
            /// <summary>
            /// The output holds only Number, Volatile and Type over two lines; IsDefault and
            /// UnitRoleName are left out.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sbN = new StringBuilder();
                sbN.AppendLine($"Number : {Number} ");
                sbN.AppendLine($"{nameof(Volatile)} : {Volatile} {nameof(Type)} : {Type}");
                return sbN.ToString();
            }

            public override bool Equals(object obj)
            {
                return DeepEquals<VoiceNumber>.Instance.Equals(this, obj);
            }
        }

        [DataContract]
        public class MessagingNumber
        {
            [DataMember]
            public string Number { get; set; }
            [DataMember]
            public bool Volatile { get; set; }
            [DataMember]
            public string MessagingCapability { get; set; }

            public override string ToString()
            {
                StringBuilder sbN = new StringBuilder();
                sbN.AppendLine($"Number : {Number} ");
                sbN.AppendLine($"{nameof(Volatile)} : {Volatile} {nameof(MessagingCapability)} : {MessagingCapability}");
                return sbN.ToString();
            }

            public override bool Equals(object obj)
            {
                return DeepEquals<MessagingNumber>.Instance.Equals(this, obj);
            }
        }

        /// <summary>
        /// Unlike the other nested types here, this class has no DataContract attribute.
        /// </summary>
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

            public override string ToString()
            {
                // A null Name prints as the word null and a null Level prints as 0: Id 3 with both
                // null gives "3, null, 0". Abbreviation is not printed.
                return $"{Id}, {Name ?? "null"}, {Level.GetValueOrDefault()}";
            }
        }

        /// <summary>
        /// UnitSmall has no ToString override, so the Units lines in the outer ToString show the
        /// default object text, the type name.
        /// </summary>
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
        /// Inherits UnitId, UnitName, DepartmentId and DepartmentName from UnitSmall and adds the
        /// role, organization and number of the assignment.
        /// </summary>
        [DataContract]
        public class AssignedRole : UnitSmall
        {
            [DataMember]
            public string Name { get; set; } = string.Empty;
            [DataMember]
            public int UserRoleId { get; set; }
            [DataMember]
            public bool IsUnitRole { get; set; }
            [DataMember]
            public AssignmentRoleTypeEnumDataContract AssignmentRoleType { get; set; }
            [DataMember]
            public Commands.OrganizationKind OrganizationKind { get; set; }
            [DataMember]
            public int OrganizationId { get; set; }
            [DataMember]
            public string OrganizationName { get; set; }
            /// <summary>
            /// Name and VoiceNumber start as empty strings, so ToString prints blanks rather than
            /// nothing when they are unset.
            /// </summary>
            [DataMember]
            public string VoiceNumber { get; set; } = string.Empty;
            public override string ToString()
            {
                // The label IsUniteRole carries the value of IsUnitRole; organization and
                // department fields are not printed.
                return $"UserRoleId:{UserRoleId} Name:{Name} UnitId:{UnitId} IsUniteRole:{IsUnitRole} VoiceNumber:{VoiceNumber}";
            }
        }
    }
}
