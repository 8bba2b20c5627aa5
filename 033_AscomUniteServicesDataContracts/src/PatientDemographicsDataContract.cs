/*
 * Patient demographics built on top of the base patient contract's Id, PatientId and State. Every
 * member sets EmitDefaultValue to false, so members at their default (null, 0, false, or an enum's
 * zero value) are left out of the message and read back as that default.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientDemographicsDataContract : PatientInformationBaseDataContract
    {
        /// <summary>
        /// Because of EmitDefaultValue, an id of 0 is never written, so a receiver cannot tell 0
        /// from "not sent".
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int AdmittedLocationId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? TimeDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string FirstName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MiddleName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LastName { get; set; }

        /// <summary>
        /// An enum, so its zero-valued member is omitted in the same way an unset value would be.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PatientInformationGenderDataContract Gender { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DateTime? BirthDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AdmittedLocation { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PatientInformationLocationTypeEnumDataContract AdmittedLocationType { get; set; }

        /// <summary>
        /// Its type is PatientInformationStatusTypeEnumDataContract, which is separate from
        /// PatientInformationStatusEnumDataContract, the type used by PatientStatus in the derived
        /// contract.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PatientInformationStatusTypeEnumDataContract Status { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<string> RestrictedUsers { get; set; }

        /// <summary>
        /// False is never written. Absent and false are the same on the wire.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool CurrentUserIsRestricted { get; set; }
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
