namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Room bed state status type.
    /// </summary>
    [DataContract]
    public enum PatientInformationStatusTypeEnumDataContract
    {
        /// <summary>The UnOccupied bed status.</summary>
        [EnumMember]
        UnOccupied,

        /// <summary>The Occupied bed status.</summary>
        [EnumMember]
        Occupied,

        /// <summary>The NoAccess bed status.</summary>
        [EnumMember]
        NoAccess
    }
}
