/*
 * Wire enum naming which attribute supplies the caller identity, with implicit values running from
 * None 0 through seventeen more members to EmployeeId 17.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public enum CallIdAttributeContainerDataContract
    {
        /// <summary>
        /// At 0, None is the value an unset field of this type reads as.
        /// </summary>
        [EnumMember]
        None,

        [EnumMember]
        TelephoneNumber,

        [EnumMember]
        PhoneMobilePrimary,

        [EnumMember]
        PhoneMobileOther,

        [EnumMember]
        TelexPrimary,

        [EnumMember]
        PhoneFax,

        [EnumMember]
        PhoneFaxOther,

        [EnumMember]
        PhoneHomeOther,

        [EnumMember]
        PhoneHomePrimary,

        [EnumMember]
        PhoneIpOther,

        [EnumMember]
        PhoneIpPrimary,

        [EnumMember]
        PhoneIsdnPrimary,

        [EnumMember]
        PhoneOfficeOther,

        [EnumMember]
        PhonePagerOther,

        [EnumMember]
        PhonePagerPrimary,


        /// <summary>
        /// The last three are not phone fields; they take values 15, 16 and 17, after
        /// PhonePagerPrimary 14.
        /// </summary>
        [EnumMember]
        SamAccountName,

        [EnumMember]
        UserPrincipalName,

        [EnumMember]
        EmployeeId
    }
}
