/*
 * Carries a full user record with profile image, related groups, device addresses and competence
 * title, and implements IDataContract. Nested small types describe device addresses, device types
 * with categories and competence titles. Hashes and ExistsOnModule carry IgnoreDataMember and stay
 * off serialized output. ToString methods build multi-line text of selected fields. Equals on the
 * user and on DeviceAddressSmall hands comparison to the DeepEquals comparer for that type.
 */
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class UserWithImageContract: Ascom.Unite.Services.DataContracts.IDataContract
    {
        [DataMember] public int UusId { get; set; }
        [DataMember] public string Pin { get; set; }
        [DataMember] public int Id { get; set; }
        [DataMember] public byte[] Timestamp { get; set; }
        [DataMember, Required] public string Firstname { get; set; }
        [DataMember, Required] public string Lastname { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Initials { get; set; }
        [DataMember] public string CallId { get; set; }
        [DataMember] public string Username { get; set; }
        [DataMember] public string Middlename { get; set; }
        [DataMember] public string SidAd { get; set; }
        [DataMember] public string EmployeeId { get; set; }
        // This is temporary, so it's not part of the rest API
        [IgnoreDataMember]
        public bool ExistsOnModule { get; set; }
        [DataMember] public int? SiteId { get; set; }
        [DataMember] public bool IsHidden { get; set; }
        [DataMember] public string SipId { get; set; }
        [DataMember] public string SipPassword { get; set; }

        /// <summary>
        /// Access-right groups are referenced by Guid here, while the other group lists use
        /// IdNameContract pairs.
        /// </summary>
        public IEnumerable<System.Guid> AccessRightGroups { get; set; }
        public IEnumerable<IdNameContract> Organizations { get; set; }
        public IEnumerable<DeviceAddressSmall> DeviceAddresses { get; set; }
        public IEnumerable<DeviceTypeWithCategorySmall> SharedDeviceTypeWithCategories { get; set; }
        public IEnumerable<DeviceAddressSmall> SharedDeviceAddresses { get; set; }
        [DataMember] public IEnumerable<IdNameContract> MessagingGroupList { get; set; }
        [DataMember] public IEnumerable<IdNameContract> SettingsGroupList { get; set; }
        [DataMember] public IEnumerable<IdNameContract> AccessGroupList { get; set; }
        [DataMember] public CompetenceTitleSmall CompetenceTitle { get; set; }
        /// <summary>
        /// DataType tags EmailAddress with the email data type and supplies the message to use when
        /// a validator reports the value invalid.
        /// </summary>
        [DataMember, DataType(DataType.EmailAddress, ErrorMessage = "Email address is not valid")]
        public string EmailAddress { get; set; }

        [IgnoreDataMember]
        public string PinHash { get; set; }
        [IgnoreDataMember]
        public string PasswordHash2 { get; set; }
        /// <summary>
        /// HasPassword is serialized even though PasswordHash2 beside it is not.
        /// </summary>
        [DataMember]
        public bool HasPassword { get; set; }
        [DataMember]
        public int AvailabilityInfo { get; set; }
        [DataMember]
        public DateTimeOffset? AvailabilityInfoTime { get; set; }
        /// <summary>
        /// Lists AccessRightGroups, Organizations and DeviceAddresses under their own header lines,
        /// one item per line through each item's ToString. Shared device lists, the group lists and
        /// the image are not printed.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(String.Format("Id : {0} Pin : {1} UusId : {2}",
               Id, Pin, UusId));

            sb.AppendLine(String.Format("Id : {0} Pin : {1} UusId : {2}",
               Id, Pin, UusId));

            sb.AppendLine("Firstname : " + Firstname +
            " Lastname : " + Lastname + " Title : " + Title);

            sb.AppendLine("Initials : " + Initials +
            " CallId : " + CallId + " Username : " + Username);

            sb.AppendLine("Middlename : " + Middlename +
            " SidAd : " + SidAd + " EmployeeId : " + EmployeeId);

            sb.AppendLine(String.Format("ExistsOnModule : {0} SidAd : {1}",
            ExistsOnModule, SiteId));

            sb.AppendLine("AccessRightGroups");
            // The null-conditional skips the ForEach extension from the utility library when a
            // collection is null, leaving only its header line.
            AccessRightGroups?.ForEach(group => sb.AppendLine(group.ToString()));
            sb.AppendLine("Organizations");
            Organizations?.ForEach(org => sb.AppendLine(org.ToString()));
            sb.AppendLine("DeviceAddresses");
            DeviceAddresses?.ForEach(da => sb.AppendLine(da.ToString()));

            return sb.ToString();
        }
        /// <summary>
        /// Delegates to DeepEquals&lt;UserWithImageContract&gt;.Instance and passes obj untyped, so
        /// that comparer decides how a null or a different type compares.
        /// </summary>
        public override bool Equals(object obj)
        {
            return DeepEquals<UserWithImageContract>.Instance.Equals(this, obj);
        }

        [DataMember] public byte[] Image { get; set; }
        [DataMember] public string Url { get; set; }
        [DataMember] public string OpenIdSubject { get; set; }

        /// <summary>
        /// Members have no explicit values, so Personal through Fixed are numbered 0 to 3 in order;
        /// reordering them changes the number sent for Kind.
        /// </summary>
        public enum DeviceAddressKind
        {
            [EnumMember]
            Personal,
            [EnumMember]
            Functional,
            [EnumMember]
            Shared,
            [EnumMember]
            Fixed
        }
        /// <summary>
        /// Element type of both DeviceAddresses and SharedDeviceAddresses. It keeps several number
        /// forms of one address side by side and flags the user's main address.
        /// </summary>
        public class DeviceAddressSmall
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public DeviceAddressKind Kind { get; set; }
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
            /// ModuleId has no DataMember attribute, unlike its siblings, yet ToString still prints
            /// it.
            /// </summary>
            public int ModuleId { get; set; }
            [DataMember]
            public IdNameContract DeviceTypeWithCategory { get; set; }

            /// <summary>
            /// As in the user's ToString, the seeded text and the first AppendLine share one line,
            /// so the CallId value runs straight into "CellularNumber".
            /// </summary>
            public override string ToString()
            {
                var sb = new StringBuilder(String.Format("Id : {0} Kind : {1} CallId : {2}",
                Id, Kind, CallId));
                sb.AppendLine("CellularNumber : " + CellularNumber + " PublicNumber : " +
                PublicNumber + " LocalNumber : " + LocalNumber + " NumberAddress : " + NumberAddress);
                sb.AppendLine(String.Format("InputNumber : {0} IsMain : {1} ModuleId : {2}",
                InputNumber, IsUserMainDeviceAddress, ModuleId));

                sb.AppendLine("DeviceTypeWithCategory");
                // A null DeviceTypeWithCategory passes null to AppendLine, which writes only a
                // line break.
                sb.AppendLine(DeviceTypeWithCategory?.ToString());

                return sb.ToString();
            }
            /// <summary>
            /// Hands comparison to the DeepEquals comparer for DeviceAddressSmall, the same pattern
            /// as the outer Equals.
            /// </summary>
            public override bool Equals(object obj)
            {
                return DeepEquals<DeviceAddressSmall>.Instance.Equals(this, obj);
            }
        }
        /// <summary>
        /// Element type of SharedDeviceTypeWithCategories, pairing a CategorySmall with a device
        /// type given as a GuidNameContract.
        /// </summary>
        public class DeviceTypeWithCategorySmall
        {
            [DataMember] public int Id { get; set; }
            [DataMember] public string Name { get; set; }
            [DataMember] public CategorySmall Category { get; set; }
            [DataMember] public GuidNameContract DeviceType { get; set; }
        }
        public class CategorySmall
        {
            [DataMember] public int Id { get; set; }
            [DataMember] public string Service { get; set; }
        }

        public class CompetenceTitleSmall
        {
            [DataMember] public int Id { get; set; }
            [DataMember] public string Name { get; set; }
            [DataMember] public string Abbreviation { get; set; }
            [DataMember] public int? Level { get; set; }

            /// <summary>
            /// Prints "null" for a missing Name and 0 for a missing Level; for example Id 3 with
            /// both unset gives "3, null, 0". Abbreviation is not printed.
            /// </summary>
            public override string ToString()
            {
                return $"{Id}, {Name ?? "null"}, {Level.GetValueOrDefault()}";
            }
        }
    }
}
