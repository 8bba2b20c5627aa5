namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The precaution action type.
    /// </summary>
    [DataContract]
    public enum PatientInformationPrecautionActionTypeEnumDataContract
    {
        /// <summary>The Set state.</summary>
        [EnumMember]
        Set,

        /// <summary>The Clear state.</summary>
        [EnumMember]
        Clear,

        /// <summary>
        /// The value was not set by the provider. <para/>
        /// Examining the CAP specification, it is possible that this appears when providers send codes other than the recommended codes or descriptions not specified in CAP.<para/>
        /// <para>The state machine may equate a null or empty string to be NotSet.</para>
        /// <para>It may also be read from incoming data.</para>
        /// <para>This means "reset", and we also cannot distinguish between a state where we never heard, and a state where we intended to set it back.</para>
        /// </summary>
        [EnumMember]
        NotSet
    }
}
