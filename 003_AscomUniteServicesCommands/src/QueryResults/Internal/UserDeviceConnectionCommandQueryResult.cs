/*
 * Result of connecting a user to a device: a status code plus device address data such as call id,
 * numbers, SIP identity, PIN and device type category, and the logged-in device identifiers left
 * unmatched.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    [DataContract]
    public class UserDeviceConnectionCommandQueryResult : QueryResult
    {
        /// <summary>
        /// Zero means success; the failure codes run from 1000 to 1007, one per reason the
        /// connection could not be made.
        /// </summary>
        [DataContract]
        public enum StatusCodes
        {
            [EnumMember] Ok = 0,
            [EnumMember] UserNotFound = 1000,
            [EnumMember] UserDoesntHavePersonalDevice = 1001,
            [EnumMember] UserDoesntHaveSharedDeviceWithUserExtension = 1002,
            [EnumMember] UserDoesntHaveRightToUseSharedDeviceWithDeviceExtension = 1003,
            [EnumMember] DeviceAddressNotFound = 1004,
            [EnumMember] UserDoesntHaveAlertDeviceButOtherCapabilities = 1005,
            [EnumMember] NoUpdate = 1006,
            [EnumMember] ProvidedUserOrganizationsNotFound = 1007
        }

        /// <summary>
        /// Typed view over the inherited integer Status; it has no DataMember attribute, so it is
        /// not serialized itself, and setting UserNotFound stores 1000 in Status.
        /// </summary>
        public StatusCodes StatusCode
        {
            get => (StatusCodes)Status;
            set => Status = (int)value;
        }

        [DataMember]
        public DeviceAddressKindContract Kind { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string NumberAddress { get; set; }

        [DataMember]
        public string CellularNumber { get; set; }

        [DataMember]
        public string SipId { get; set; }

        [DataMember]
        public string SipPassword { get; set; }

        [DataMember]
        public string Pin { get; set; }

        /// <summary>
        /// Null unless set; holds identifiers as plain strings.
        /// </summary>
        [DataMember]
        public IEnumerable<string> UnmatchedLoggedInDeviceIdentifiers { get; set; }

        [DataMember]
        public int DeviceUserId { get; set; }

        [DataMember]
        public int DeviceTypeCategoryId { get; set; }
    }
}
