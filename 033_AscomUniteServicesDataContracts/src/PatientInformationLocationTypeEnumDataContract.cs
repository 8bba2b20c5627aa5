namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The patient location type.
    /// </summary>
    [DataContract]
    public enum PatientInformationLocationTypeEnumDataContract
    {
        /// <summary>
        /// The unite.
        /// </summary>
        [EnumMember]
        Unite,

        /// <summary>
        /// The external.
        /// </summary>
        [EnumMember]
        External
    }
}
