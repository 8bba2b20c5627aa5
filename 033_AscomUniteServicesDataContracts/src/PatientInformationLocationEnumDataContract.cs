namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies role of the location.
    /// </summary>
    [DataContract]
    public enum PatientInformationLocationEnumDataContract
    {
        /// <summary>
        /// The location in which the patient is admitted..
        /// </summary>
        [EnumMember]
        Admitted,

        /// <summary>
        /// The previous location in which the patient was accommodated (patient transferred from).
        /// </summary>
        [EnumMember]
        Previous,

        /// <summary>
        /// <para>The temporary location.
        /// From the patient information provider.</para>
        /// </summary>
        [EnumMember]
        Temporary
    }
}
