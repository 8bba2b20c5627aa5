/*
 * A partial update to a patient's demographics. Action gives the kind of change, and each field is
 * wrapped in Potential<T> instead of holding a plain value. The shared id and state come from the
 * base contract, and every member is omitted when it is at its default.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Ascom.Unite.UtilityLibrary.Helpers;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientDemographicsDeltaDataContract : PatientInformationBaseDataContract
    {
        [DataMember(EmitDefaultValue = false)]
        public PatientInformationActionTypeEnumDataContract Action { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Potential<string> FirstName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Potential<string> MiddleName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Potential<string> LastName { get; set; }

        /// <summary>
        /// Carries a list of location contracts, where PatientDemographicsDataContract has single
        /// admitted-location fields.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Potential<IEnumerable<PatientInformationLocationDataContract>> Locations { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Potential<PatientInformationGenderDataContract> Gender { get; set; }

        /// <summary>
        /// Nests a nullable date inside the wrapper, so the wrapped value itself can be null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Potential<DateTime?> BirthDate { get; set; }

        /// <summary>
        /// Uses PatientInformationStatusEnumDataContract, the same enum as PatientStatus in
        /// PatientInformationDataContract, not the status-type enum used by
        /// PatientDemographicsDataContract.Status.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Potential<PatientInformationStatusEnumDataContract> Status { get; set; }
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
