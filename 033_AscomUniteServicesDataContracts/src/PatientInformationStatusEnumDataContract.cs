namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Specifies the urgency of the patient.
    /// </summary>
    [DataContract]
    public enum PatientInformationStatusEnumDataContract
    {
        /// <summary>The Routine Status.</summary>
        [EnumMember]
        Routine,

        /// <summary>The Urgent Status.</summary>
        [EnumMember]
        Urgent,

        /// <summary>The Emergent Status.</summary>
        [EnumMember]
        Emergent,

        /// <summary>The patient urgency has not been applied or provided (undefined or unknown). </summary>
        /// <remarks>
        /// <para>
        /// As of Unite 9.n.n it is now possible to express "forget"/"reset"/"undo" (represented by a <c>NotSet</c> state value), which we know is actually an open issue - especially with regards to the amount of times pre-9.n.n
        /// systems used an "ON/OFF" toggles to express set vs reset. - where we don't know if it was intended as "reset" at all, but only that the server or sender received an "undefined" value (e.g. passed a null or empty string through).
        /// </para>
        /// <para>Unlike numerous other attributes, there is remains no historical behaviors which implies a reset was not intentional. So we can assume that all modules/systems (except obsolete ones) should both be able to express a NotSet,
        /// and should interpret it as "remove this patient from being part of this specifically qualified (subset) target list".
        /// </para>
        /// <para>Furthermore, this can be done without downtime as it remains optional.</para>
        /// </remarks>
        [EnumMember]
        NotSet
    }
}
