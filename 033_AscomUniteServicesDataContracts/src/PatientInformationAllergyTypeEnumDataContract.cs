namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Allergy types.
    /// </summary>
    ///
    /// <remarks>
    /// The values in this list most probably comes from mapping the ALOG messages field AL1.2 User defined value (CAP - Code and description set by the HL7 Mapping Table ALOG2)
    /// which in the HL7 V2.6 specification says "HL7 recommends the use of the following code values for the Hl7 User defined table 0127 - Allergy type:"
    ///
    /// EZLink applies these values:
    ///
    /// <code>
    /// switch ( intAllergyType )
    /// {
    ///     case 0:
    ///         strAllergyType = "DA";
    ///         break;
    ///
    ///     case 1:
    ///         strAllergyType = "FA";
    ///         break;
    ///
    ///     default:
    ///         strAllergyType = "OA";
    ///         break;
    /// }
    /// </code>
    ///
    /// <c>DA=Drug Sensitivity Allergy FA=Food Sensitivity Allergy OA=Other Allergy ...</c>
    /// </remarks>
    [DataContract]
    public enum PatientInformationAllergyTypeEnumDataContract
    {
        /// <summary>
        /// The allergy is regarding a medication/drug.
        /// </summary>
        [EnumMember]
        Drug,

        /// <summary>
        /// The allergy is regarding food or nurition.
        /// </summary>
        [EnumMember]
        Food,

        /// <summary>
        /// The allergy is regarding something other than a medication or food (environemental, typically).
        /// </summary>
        [EnumMember]
        Other,

        /// <summary>
        /// The allergy type has not been set or is not provided.
        /// 
        /// Observe that this type was not specifically standardized in pre-2019 systems when the CAP messaging for allergies was introduced.
        /// 
        /// In some Unite previous deployments this was just simple encoded as two states TRUE (AL) of FALSE (no AL), but some deployments did
        /// actually allow for a double of a false, which was coded as <see cref="NotSet"/>.
        ///
        /// Remark: CAP specifies a Unk type (a code), but now when Unite implements an explicit state, the dominating evidence suggests the <see cref="NotSet"/>
        /// was what was applied whenever a LOC alert AL/NA toggle, for example, was disabled and not changed (in enabled cases, one was always forced to AL to toggle it
        /// which also means some data was inconsistent as we would often see an Unknown type paired with the toggle).
        ///
        /// Many tested deployments (notably those using MS IIS" Web Service stack), specified their response schema with the fields
        /// non-nillable and with minOccurs 1, which effectively did not make this field optional in the response either.
        /// 
        /// The systems I clerified with said that this was intentional since the documentation said the field was mandatory in the request.
        /// 
        /// Thus it not a given fact this could be expressed in the old pre-2019 systems in responses, neither in practice.
        /// 
        /// In practice the old system clients would not be able to distinguish these two states. Both caused toggles to reset.
        /// </summary>
        [EnumMember]
        NotSet
    }
}
