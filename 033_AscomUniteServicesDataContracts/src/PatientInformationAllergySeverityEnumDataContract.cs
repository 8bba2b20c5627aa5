namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Allergy severity.
    /// </summary>
    ///
    /// <remarks>
    /// Normally the names map to their CAP message equivalent.
    /// 
    /// I have chosen a different mapping for codes and numbers that reflect the data in the database because it appears nobody actually normalized
    /// the data in the entire upgraded system to prevent "spaghetti" if we had assumed a certain mapping consistently.
    /// 
    /// In the present version of Unite even the CAP -> database mapping is inconsistent. EZ-Link, for example, sometimes send "Unk" (known to be the CAP string), sometimes "?".
    /// Sometimes nothing ("" an empty string).
    /// The empty string case is handled by setting it to NotSet.
    /// 
    /// Unite Mirth meanwhile map both Unk and ? to the Unknown severity.
    /// 
    /// EZLink encoding look like (From EZLink):
    /// 1  mild
    /// 2  mod
    /// 3  severe
    /// </remarks>
    [DataContract]
    public enum PatientInformationAllergySeverityEnumDataContract
    {
        /// <summary>
        /// The value is severe (CAP "Sev" = code 3).
        /// </summary>
        [EnumMember]
        Severe,

        /// <summary>
        /// The value is moderate (CAP "Mod" = code 2).
        /// </summary>
        [EnumMember]
        Moderate,

        /// <summary>
        /// The value is mild (CAP "Mld" = code 1).
        /// </summary>
        [EnumMember]
        Mild,

        /// <summary>
        /// The value is unknown (CAP "Unk" = code 5, stored as number 4).
        /// </summary>
        [EnumMember]
        Unknown,

        /// <summary>
        /// The allergy severity has not been set or is not provided.
        /// 
        /// Note that this was not specifically standardized in pre-2019 systems and remains someone of a grey area.
        /// In several client sites the membership of an alert has simply been toggled on or off or not been specified.
        /// 
        /// Some deployed systems expect this major state to actually just disable the toggle - like other major states.
        /// 
        /// But this was not completely defined.
        /// 
        /// And when<see cref="NotSet"/> has been allowed, Unite future was furthermore uncertain about how to use it.
        /// 
        /// The state machine may equate a <c>null</c> or empty string to be <c>NotSet</c>.
        /// 
        /// This means "reset"; and it also means we cannot distinguish between a state where we never heard, and a state where we intended to set it back.
        /// </summary>
        [EnumMember]
        NotSet
    }
}
