namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Gender.
    /// </summary>
    [DataContract]
    public enum PatientInformationGenderEnumDataContract
    {
        /// <summary>The Male Gender Type.</summary>
        [EnumMember]
        Male,

        /// <summary>The Female Gender Type.</summary>
        [EnumMember]
        Female,

        /// <summary>The Other Gender Type.</summary>
        [EnumMember]
        Other,

        /// <summary>The Undefined Gender Type.</summary>
        [EnumMember]
        Undefined,

        /// <summary>
        /// Presumably corresponding to the CAP "Unk" (Unknown) code.
        /// </summary>
        [EnumMember]
        NotSet
    }
}
