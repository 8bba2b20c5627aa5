/*
 * The full patient record. It extends the demographics contract with clinical lists, previous and
 * temporary location details, a discharge time, care level and status, plus a block of boolean
 * flags. DataContractSerializer writes the base members first, then the demographics members, then
 * these. Every member here is omitted at its default, so empty lists, zero ids, false flags and
 * null strings all vanish from the message.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientInformationDataContract : PatientDemographicsDataContract
    {
        /// <summary>
        /// Each clinical list is null unless supplied. A null list is omitted, while an empty list
        /// is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationDoctorDataContract> AttendingDoctors { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationAmbulatoryStatusDataContract> AmbulatoryStatus { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PreviousLocation { get; set; }

        /// <summary>
        /// Like the temporary location id below, an id of 0 is omitted and cannot be told apart
        /// from "no previous location".
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int PreviousLocationId { get; set; }

        /// <summary>
        /// The location-type enum is also omitted at its zero value, so the id, name and type of
        /// this location can each be missing independently.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PatientInformationLocationTypeEnumDataContract PreviousLocationType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TemporaryLocation { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int TemporaryLocationId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PatientInformationLocationTypeEnumDataContract TemporaryLocationType { get; set; }

        /// <summary>
        /// Nullable, so null is omitted and any actual date, even DateTime.MinValue, is written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public DateTime? PlannedDischargeTime { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationNoteDataContract> Notes { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationDietDataContract> Diets { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationAllergyDataContract> Allergies { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationAdvancedDirectiveDataContract> AdvancedDirectives { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationPrecautionDataContract> Precautions { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LevelOfCare { get; set; }

        /// <summary>
        /// Separate from the inherited Status, and of a different enum type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public PatientInformationStatusEnumDataContract PatientStatus { get; set; }

        /// <summary>
        /// A list separate from Notes, with its own element type.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public IEnumerable<PatientInformationLocalNoteDataContract> LocalNotes { get; set; }

        // ADT Mapping Functions

        [DataMember(EmitDefaultValue = false)]
        public bool PatientIdIsMapped { get; set; }

        /// <summary>
        /// Each flag is a bool with EmitDefaultValue set to false. Only flags that are true appear
        /// on the wire, and a missing flag reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool FirstNameIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool MiddleNameIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool LastNameIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool DateOfBirthIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool GenderIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool LocationIsMapped { get; set; }

        /// <summary>
        /// The precaution flags are separate booleans, and none of them is derived from the
        /// Precautions list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionFallRiskIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionIsolationIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionNPOIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionIVIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionIOIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionTouchIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionNINPIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionAllergyIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionDietIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PrecautionWanderIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool PatientStatusIsMapped { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool DoctorsAreMapped { get; set; }

        /// <summary>
        /// A plain string. A null BadgeId is omitted, while an empty string is still written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string BadgeId { get; set; }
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
