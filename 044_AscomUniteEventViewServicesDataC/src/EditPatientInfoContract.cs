/*
 * Serializable patient-information edit holding ids, action, state and status as required members,
 * plus an optional location, precautions, name, birth date, gender, doctors and notes. A shortcut
 * constructor builds a create request with Id "0" and Admitted state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class EditPatientInfoContract
    {
	    /// <summary>
	    /// Sets every required member; PatientStatus has a private setter, so this constructor and
	    /// the one chained to it are the only places code sets it.
	    /// </summary>
	    public EditPatientInfoContract(string id, string patientId, EditPatientInfoActionEnumDataContract action, PatientInfoStateEnumDataContract state, PatientInfoPatientStatusEnumDataContract patientStatus)
		{
            Id = id;
            PatientId = patientId;
            Action = action;
            State = state;
		    PatientStatus = patientStatus;
	    }

		/// <summary>
		/// Chains to the full constructor with Id "0", action Create and state Admitted, then adds
		/// the location.
		/// </summary>
		public EditPatientInfoContract(string patientId, PatientInfoLocationDataContract location, PatientInfoPatientStatusEnumDataContract patientStatus)
			: this("0", patientId, EditPatientInfoActionEnumDataContract.Create, PatientInfoStateEnumDataContract.Admitted, patientStatus)
        {
		    Location = location;
        }

		/// <summary>
		/// DataContractSerializer skips this constructor, so Id "0" applies only to objects built
		/// in code; here PatientStatus stays at its enum default.
		/// </summary>
		public EditPatientInfoContract()
		{
            Id = "0";
		}

		/// <summary>
		/// IsRequired makes deserialization fail when Id is absent from the incoming data.
		/// </summary>
		[DataMember(IsRequired = true)]
        public string Id { get; set; }

        [DataMember(IsRequired = true)]
        public string PatientId { get; set; }

        [DataMember(IsRequired = true)]
        public EditPatientInfoActionEnumDataContract Action { get; set; }

        [DataMember(IsRequired = true)]
        public PatientInfoStateEnumDataContract State { get; set; }

        [DataMember(IsRequired = true)]
		public PatientInfoPatientStatusEnumDataContract PatientStatus { get; private set; }

        [DataMember]
        public PatientInfoLocationDataContract Location { get; set; }

        [DataMember]
        public IEnumerable<PatientInfoPrecautionDataContract> Precautions { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public DateTime? DateOfBirth { get; set; }

        [DataMember]
        public PatientInfoGenderDataContract Gender { get; set; }

        [DataMember]
        public IEnumerable<PatientInfoDoctorDataContract> Doctors { get; set; }

        [DataMember]
        public IEnumerable<string> Notes { get; set; }

		[DataMember]
	    public IEnumerable<PatientInfoLocalNoteDataContract> LocalNotes { get; set; }
    }
}
