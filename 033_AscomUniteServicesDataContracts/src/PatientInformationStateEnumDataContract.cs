namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The patient information service state.
    /// </summary>
    [DataContract]
    public enum PatientInformationStateEnumDataContract
    {
        /// <summary>The Created State.</summary>
        [EnumMember]
        Created,

        /// <summary>The Admitted State.</summary>
        [EnumMember]
        Admitted,

        /// <summary>The Discharged State.</summary>
        [EnumMember]
        Discharged
    }
}
