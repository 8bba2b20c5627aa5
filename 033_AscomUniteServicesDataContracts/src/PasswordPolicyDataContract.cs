/*
 * Per-site password rules and lockout settings: a minimum length, required and forbidden character
 * classes, a failed-login limit and a blocking period. The contract stores these values without
 * checking them, so, for example, a MinimumTotalLength of 0 or below is carried as given.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PasswordPolicyDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public int MinimumTotalLength { get; set; }

        [DataMember]
        public bool LowerCaseCharactersRequired { get; set; }

        [DataMember]
        public bool UpperCaseCharactersRequired { get; set; }

        [DataMember]
        public bool NumericCharactersRequired { get; set; }

        [DataMember]
        public bool SpecialCharactersRequired { get; set; }

        /// <summary>
        /// The two "Allowed" flags allow when true, while the four "Required" flags above demand
        /// when true.
        /// </summary>
        [DataMember]
        public bool RepeatedCharactersAllowed { get; set; }

        [DataMember]
        public bool SequentialCharactersAllowed { get; set; }

        [DataMember]
        public int FailedLoginLimit { get; set; }

        /// <summary>
        /// Serialized as a TimeSpan duration. A zero value is still written, because this member
        /// does not set EmitDefaultValue to false.
        /// </summary>
        [DataMember]
        public TimeSpan BlockingPeriod { get; set; }
    }
    #endregion

    #region Additional

    #endregion

    #endregion

    #region Services


    #endregion

    #region Helper

    #endregion
}
