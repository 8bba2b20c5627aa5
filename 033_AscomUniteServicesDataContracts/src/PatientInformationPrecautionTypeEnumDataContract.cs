namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Patient precaution type.
    /// </summary>
    /// <remarks>
    /// The CAP messaging uses simple numeric codes 1-9.
    ///
    /// When parsed these should map to the correct enum item.
    ///
    /// Older pre-2019 Unite deployed systems may not have
    /// followed this rule, so consumers should also handle (or be
    /// prepared to encounter) the deviations by code instead of just type.
    ///
    /// Meanwhile, for generation purposes, it is also possible to try enforcing these immutable codes instead.
    /// </remarks>
    [DataContract]
    public enum PatientInformationPrecautionTypeEnumDataContract
    {
        /// <summary>
        /// The fall risk precaution. attribute. Corresponds to CAP = "1" = "Fall Risk Alert"
        /// </summary>
        [EnumMember]
        FallRisk,

        /// <summary>
        /// The isolation precaution attribute. (CAP = "2" = "Isolation").
        /// </summary>
        [EnumMember]
        Isolation,

        /// <summary>
        /// The other precaution attribute. (CAP = "3" = "Other").
        /// </summary>
        [EnumMember]
        Other,

        /// <summary>
        /// The NPO precaution attribute. (CAP = "4" = "NPO").
        /// </summary>
        [EnumMember]
        NPO,

        /// <summary>
        /// The IV precaution attribute. (CAP = "5" = "IV").
        /// </summary>
        [EnumMember]
        IV,

        /// <summary>
        /// The I/O (intake/output) precaution attribute. (CAP = "6" = "I/O").
        /// </summary>
        [EnumMember]
        IO,

        /// <summary>
        /// The touch precaution attribute. (CAP = "7" = "Touch").
        /// </summary>
        [EnumMember]
        Touch,

        /// <summary>
        /// The NINP precaution attribute. (CAP = "8" = "NINP").
        /// </summary>
        [EnumMember]
        NINP,

        // "Allergy benämning"
        // Not to be confused with allergy kind
        /// <summary>
        /// <para>(CAP = "9" = "Allergy") ("Allergy benämning").</para>
        /// <para>KOU code is POA (Purple Allergy button).</para>
        /// </summary>
        [EnumMember]
        Allergy,

        // "Diet"
        /// <summary>
        /// Reported as supported, but only appears as a comment in documentation so far.
        /// </summary>
        [EnumMember]
        Diet,

        // Yet another level of grey area... Very historical system. Alerts which get removed from all systems or stay in them. Diversion codes. As well as Other. For whatever
        // reason this state was never described anywhere on the Unite side. We don't even know if this was actually two states or just one but the system had to have both states there. Some allergy alerts use this for the NA toggle.
        /// <summary>
        /// <para>Double NA (NA=Not Allergic).</para>
        /// <para>The toggle value (the one we called "NotSet" in the original Unite implementation), exists in some form in database, but its communication is obsolete.</para>
        /// <para>It is however still implemented in some upgrade systems, and will probably be readded as soon as the Unite state machine adopt the current 9.n.n semantics.</para>
        /// <para>It was never clarified in older Unite plain implementation what this status is actually supposed to do, but probably one of the three AL/NA states was both AL (2) and AL (20) where 20 is an internal state.<para/>.
        /// </summary>
        [EnumMember]
        NotSet,

        /// <summary>
        /// The wander precaution attribute.
        /// </summary>
        [EnumMember]
        Wander
    }
}
