/*
 * Result codes for module operations. Ok is 0 and the error codes start at 100.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum ModuleOperationStatusDataContract
    {
        [EnumMember]
        Ok = 0,

        /// <summary>
        /// The codes skip from 108 to 120, and only values marked EnumMember can be serialized. A
        /// cast such as (ModuleOperationStatusDataContract)109 fails when it is sent.
        /// </summary>
        [EnumMember]
        NotConnected = 100,

        [EnumMember]
        OtherConnected = 101,

        [EnumMember]
        DataModified = 102,

        [EnumMember]
        InternalError = 103,

        [EnumMember]
        InputValidationFailed = 104,

        [EnumMember]
        ItemExists = 105,

        [EnumMember]
        ItemNotFound = 106,

        [EnumMember]
        ItemIsReadOnly = 107,

        [EnumMember]
        CapacityLimitReached = 108,

        /// <summary>
        /// This group sits at 120 and above, apart from the general codes.
        /// </summary>
        [EnumMember]
        NoMessagingEndpointsForUserExist = 120,

        [EnumMember]
        MessagingEndpointAlreadyExists = 121,

        [EnumMember]
        InvalidInterface = 122,
    }
}
