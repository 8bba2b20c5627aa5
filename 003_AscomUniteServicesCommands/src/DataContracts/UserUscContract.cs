/*
 * Holds a user's identity, login and PIN fields, SIP settings, device address and module and
 * category routing values as flat properties for serialization. ToString builds a multi-line text
 * of selected fields. The hash properties are marked IgnoreDataMember while Pin and SipPassword
 * are not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class UserUscContract
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public int UusId { get; set; }
        /// <summary>
        /// Required makes DataAnnotations validation reject a null, empty or whitespace-only first
        /// or last name; the serializer itself does not check it.
        /// </summary>
        [DataMember, Required] public string Firstname { get; set; }
        [DataMember, Required] public string Lastname { get; set; }
        [DataMember] public string CallId { get; set; }
        [DataMember] public string Username { get; set; }
        /// <summary>
        /// The class has no DataContract attribute, so every public property is serialized;
        /// PasswordHash2 and PinHash are ignored so the hashes stay off the wire.
        /// </summary>
        [IgnoreDataMember]
        public string PasswordHash2 { get; set; }
        [DataMember] public string Pin { get; set; }
        [IgnoreDataMember]
        public string PinHash { get; set; }
        [DataMember] public string SidAd { get; set; }
        [DataMember] public string SipId { get; set; }
        [DataMember] public string SipPassword { get; set; }
        [DataMember] public string ModuleIp { get; set; }
        [DataMember] public string CategoryIp { get; set; }
        [DataMember] public string CategoryService { get; set; }
        [DataMember] public string CategoryExtension { get; set; }
        [DataMember] public string SubAddress { get; set; }
        [DataMember] public int DeviceAddressId { get; set; }
        [DataMember] public int ModuleId { get; set; }
        [DataMember] public string CSIQueueName { get; set; }
        [DataMember] public string Prefix { get; set; }
        [DataMember] public int AvailabilityInfo { get; set; }
        public IEnumerable<string> SharedServices { get; set; }
        [DataMember] public DeviceAddressKindContract DeviceAddressKind { get; set; }
        [DataMember] public int UsdStatusOverride { get; set; }
        [DataMember] public bool IsMainDevice { get; set; }
        [DataMember] public int IsDeviceInformational { get; set; }

        /// <summary>
        /// The builder is seeded with "Id : n " and no line break, so the first AppendLine
        /// continues that line. For example, Id 7 with names Ann and Lee gives "Id : 7 Firstname :
        /// Ann Lastname : Lee " followed by the CallId line. Null fields concatenate as empty text.
        /// The last line holds Pin and UusId, while SipPassword and the hash properties are not
        /// printed.
        /// </summary>
        public override String ToString()
        {
            var sb = new StringBuilder(String.Format("Id : {0} ", Id));

            sb.AppendLine("Firstname : " + Firstname + " Lastname : " + Lastname + " ");

            sb.AppendLine("CallId : " + CallId + " Username : " + Username + " ");

            sb.AppendLine("SidAd : " + SidAd + " ");

            sb.AppendLine("SubAddress : " + SubAddress + " CategoryIp : " + CategoryIp + " ");

            sb.AppendLine("Service : " + CategoryService + " ");
            sb.AppendLine("ModuleIp : " + ModuleIp + " ");

            sb.AppendLine(String.Format("Pin : {0} UusId : {1} ", Pin, UusId));
            return sb.ToString();
        }
    }
}
