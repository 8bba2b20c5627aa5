/*
 * One allergy entry: a type, a severity, a description and a list of reaction strings.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientInformationAllergyDataContract
    {
        /// <summary>
        /// Type and Severity do not set EmitDefaultValue to false, so they are always written, even
        /// at their zero value. Description and Reactions are dropped when they are null.
        /// </summary>
        [DataMember]
        public PatientInformationAllergyTypeEnumDataContract Type { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }

        [DataMember]
        public PatientInformationAllergySeverityEnumDataContract Severity { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<string> Reactions { get; set; }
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
