using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates data model for patient information.
    /// </summary>
    public class PatientInformationDataModel : PatientDemographicsDataModel
    {
        /// <summary>
        /// Holds field value for <see cref="AttendingDoctors"/> property.
        /// </summary>
        private IEnumerable<PatientInformationDoctorDataModel> attendingDoctors;

        /// <summary>
        /// Holds field value for <see cref="AmbulatoryStatus"/> property.
        /// </summary>
        private IEnumerable<PatientInformationAmbulatoryStatusDataModel> ambulatoryStatus;

        /// <summary>
        /// Holds field value for <see cref="BadgeId"/> property.
        /// </summary>
        private string badgeId;

        /// <summary>
        /// Holds field value for <see cref="PreviousLocation"/> property.
        /// </summary>
        private string previousLocation;

        /// <summary>
        /// Holds field value for <see cref="PreviousLocationId"/> property.
        /// </summary>
        private int previousLocationId;

        /// <summary>
        /// Holds field value for <see cref="PreviousLocationType"/> property.
        /// </summary>
        private PatientInformationLocationTypeEnumModel previousLocationType;

        /// <summary>
        /// Holds field value for <see cref="TemporaryLocation"/> property.
        /// </summary>
        private string temporaryLocation;

        /// <summary>
        /// Holds field value for <see cref="TemporaryLocationId"/> property.
        /// </summary>
        private int temporaryLocationId;

        /// <summary>
        /// Holds field value for <see cref="TemporaryLocationType"/> property.
        /// </summary>
        private PatientInformationLocationTypeEnumModel temporaryLocationType;

        /// <summary>
        /// Holds field value for <see cref="AdmitTime"/> property.
        /// </summary>
        private DateTime? admitTime;

        /// <summary>
        /// Holds field value for <see cref="PlannedDischargeTime"/> property.
        /// </summary>
        private DateTime? plannedDischargeTime;

        /// <summary>
        /// Holds field value for <see cref="Notes"/> property.
        /// </summary>
        private IEnumerable<PatientInformationNoteDataModel> notes;

        /// <summary>
        /// Holds field value for <see cref="Diets"/> property.
        /// </summary>
        private IEnumerable<PatientInformationDietDataModel> diets;

        /// <summary>
        /// Holds field value for <see cref="Allergies"/> property.
        /// </summary>
        private IEnumerable<PatientInformationAllergyDataModel> allergies;

        /// <summary>
        /// Holds field value for <see cref="AdvancedDirectives"/> property.
        /// </summary>
        private IEnumerable<PatientInformationAdvancedDirectiveDataModel> advancedDirectives;

        /// <summary>
        /// Holds field value for <see cref="Precautions"/> property.
        /// </summary>
        private IEnumerable<PatientInformationPrecautionDataModel> precautions;

        /// <summary>
        /// Holds field value for <see cref="LevelOfCare"/> property.
        /// </summary>
        private string levelOfCare;

        /// <summary>
        /// Holds field value for <see cref="PatientStatus"/> property.
        /// </summary>
        private PatientInformationStatusEnumModel patientStatus;

        /// <summary>
        /// Holds field value for <see cref="LocalNotes"/> property.
        /// </summary>
        private IEnumerable<PatientInformationLocalNoteDataModel> localNotes;

        /// <summary>
        /// Holds field value for <see cref="PatientIdIsMapped"/> property.
        /// </summary>
        private bool patientIdIsMapped;

        /// <summary>
        /// Holds field value for <see cref="FirstNameIsMapped"/> property.
        /// </summary>
        private bool firstNameIsMapped;

        /// <summary>
        /// Holds field value for <see cref="MiddleNameIsMapped"/> property.
        /// </summary>
        private bool middleNameIsMapped;

        /// <summary>
        /// Holds field value for <see cref="LastNameIsMapped"/> property.
        /// </summary>
        private bool lastNameIsMapped;

        /// <summary>
        /// Holds field value for <see cref="DateOfBirthIsMapped"/> property.
        /// </summary>
        private bool dateOfBirthIsMapped;

        /// <summary>
        /// Holds field value for <see cref="GenderIsMapped"/> property.
        /// </summary>
        private bool genderIsMapped;

        /// <summary>
        /// Holds field value for <see cref="LocationIsMapped"/> property.
        /// </summary>
        private bool locationIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionFallRiskIsMapped"/> property.
        /// </summary>
        private bool precautionFallRiskIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionIsolationIsMapped"/> property.
        /// </summary>
        private bool precautionIsolationIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionNPOIsMapped"/> property.
        /// </summary>
        private bool precautionNPOIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionIVIsMapped"/> property.
        /// </summary>
        private bool precautionIVIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionIOIsMapped"/> property.
        /// </summary>
        private bool precautionIOIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionTouchIsMapped"/> property.
        /// </summary>
        private bool precautionTouchIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionNINPIsMapped"/> property.
        /// </summary>
        private bool precautionNINPIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionAllergyIsMapped"/> property.
        /// </summary>
        private bool precautionAllergyIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionDietIsMapped"/> property.
        /// </summary>
        private bool precautionDietIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PrecautionWanderIsMapped"/> property.
        /// </summary>
        private bool precautionWanderIsMapped;

        /// <summary>
        /// Holds field value for <see cref="PatientStatusIsMapped"/> property.
        /// </summary>
        private bool patientStatusIsMapped;

        /// <summary>
        /// Holds field value for <see cref="DoctorsAreMapped"/> property.
        /// </summary>
        private bool doctorsAreMapped;

        /// <summary>
        /// Gets or sets the patient attendingDoctor names.
        /// </summary>
        public IEnumerable<PatientInformationDoctorDataModel> AttendingDoctors
        {
            // Nothing in this getter copies the list, so callers share the stored sequence with
            // this model.
            get { return this.attendingDoctors; }
            set
            {
                // For sequences this is reference equality unless the element type's list
                // overrides Equals. Assigning the same instance after changing its items raises no
                // notification, so bindings refresh only when a new sequence is assigned.
                if (Equals(value, this.attendingDoctors))
                {
                    return;
                }

                this.attendingDoctors = value;
                this.OnPropertyChanged(() => this.AttendingDoctors);
            }
        }

        /// <summary>
        /// Gets or sets Ambulatory Status list.
        /// </summary>
        public IEnumerable<PatientInformationAmbulatoryStatusDataModel> AmbulatoryStatus
        {
            get { return this.ambulatoryStatus; }
            set
            {
                // This is strictly reference equality. Re-assigning the same list instance never
                // notifies, even if its contents were changed in place.
                if (ReferenceEquals(value, this.ambulatoryStatus))
                {
                    return;
                }

                this.ambulatoryStatus = value;
                this.OnPropertyChanged(() => this.AmbulatoryStatus);
            }
        }

        /// <summary>
        /// Gets or sets the resident badge Id.
        /// </summary>
        public string BadgeId
        {
            get { return this.badgeId; }
            set
            {
                // String comparison here is by value, so assigning an equal string raises no
                // notification. Null and empty string count as different values.
                if (value == this.badgeId)
                {
                    return;
                }

                this.badgeId = value;
                this.OnPropertyChanged(() => this.BadgeId);
            }
        }

        /// <summary>
        /// Gets or sets the previous location.
        /// </summary>
        public string PreviousLocation
        {
            get { return this.previousLocation; }
            set
            {
                // A value-equal string is ignored, so the UI is notified only on a real change of
                // text.
                if (value == this.previousLocation)
                {
                    return;
                }

                this.previousLocation = value;
                this.OnPropertyChanged(() => this.PreviousLocation);
            }
        }

        /// <summary>
        /// Gets or sets the Previous Location ID.
        /// </summary>
        public int PreviousLocationId
        {
            get { return this.previousLocationId; }
            set
            {
                // Zero is the default before mapping, so assigning zero to a fresh model raises no
                // change.
                if (value == this.previousLocationId)
                {
                    return;
                }

                this.previousLocationId = value;
                this.OnPropertyChanged(() => this.PreviousLocationId);
            }
        }

        /// <summary>
        /// Gets or sets the previous location type.
        /// </summary>
        public PatientInformationLocationTypeEnumModel PreviousLocationType
        {
            get { return this.previousLocationType; }
            set
            {
                // Enum values compare by underlying value. Setting the default member on a new
                // model therefore stays silent.
                if (value == this.previousLocationType)
                {
                    return;
                }

                this.previousLocationType = value;
                this.OnPropertyChanged(() => this.PreviousLocationType);
            }
        }

        /// <summary>
        /// Gets or sets the temporary location.
        /// </summary>
        public string TemporaryLocation
        {
            get { return this.temporaryLocation; }
            set
            {
                if (value == this.temporaryLocation)
                {
                    return;
                }

                this.temporaryLocation = value;
                this.OnPropertyChanged(() => this.TemporaryLocation);
            }
        }

        /// <summary>
        /// Gets or sets the Temporary Location ID.
        /// </summary>
        public int TemporaryLocationId
        {
            get { return this.temporaryLocationId; }
            set
            {
                if (value == this.temporaryLocationId)
                {
                    return;
                }

                this.temporaryLocationId = value;
                this.OnPropertyChanged(() => this.TemporaryLocationId);
            }
        }

        /// <summary>
        /// Gets or sets the Temporary location type.
        /// </summary>
        public PatientInformationLocationTypeEnumModel TemporaryLocationType
        {
            get { return this.temporaryLocationType; }
            set
            {
                if (value == this.temporaryLocationType)
                {
                    return;
                }

                this.temporaryLocationType = value;
                this.OnPropertyChanged(() => this.TemporaryLocationType);
            }
        }

        /// <summary>
        /// Gets or sets the admit time.
        /// </summary>
        public DateTime? AdmitTime
        {
            get { return this.admitTime; }
            set
            {
                // Nullable Equals treats two nulls as equal and compares DateTime values by ticks.
                // Clearing an already empty time raises nothing.
                if (value.Equals(this.admitTime))
                {
                    return;
                }

                this.admitTime = value;
                this.OnPropertyChanged(() => this.AdmitTime);
            }
        }

        /// <summary>
        /// Gets or sets the planned discharge time.
        /// </summary>
        public DateTime? PlannedDischargeTime
        {
            get { return this.plannedDischargeTime; }
            set
            {
                // As with AdmitTime, two nulls or identical ticks skip the notification. A
                // different Kind with the same ticks also counts as equal.
                if (value.Equals(this.plannedDischargeTime))
                {
                    return;
                }

                this.plannedDischargeTime = value;
                this.OnPropertyChanged(() => this.PlannedDischargeTime);
            }
        }

        /// <summary>
        /// Gets or sets the notes.
        /// </summary>
        public IEnumerable<PatientInformationNoteDataModel> Notes
        {
            get { return this.notes; }
            set
            {
                // For this and the other list setters, a notification fires only when a different
                // sequence instance, or null, is assigned.
                if (Equals(value, this.notes))
                {
                    return;
                }

                this.notes = value;
                this.OnPropertyChanged(() => this.Notes);
            }
        }

        /// <summary>
        /// Gets or sets the diets.
        /// </summary>
        public IEnumerable<PatientInformationDietDataModel> Diets
        {
            get { return this.diets; }
            set
            {
                if (Equals(value, this.diets))
                {
                    return;
                }

                this.diets = value;
                this.OnPropertyChanged(() => this.Diets);
            }
        }

        /// <summary>
        /// Gets or sets the allergies.
        /// </summary>
        public IEnumerable<PatientInformationAllergyDataModel> Allergies
        {
            get { return this.allergies; }
            set
            {
                if (Equals(value, this.allergies))
                {
                    return;
                }

                this.allergies = value;
                this.OnPropertyChanged(() => this.Allergies);
            }
        }

        /// <summary>
        /// Gets or sets the advanced directives.
        /// </summary>
        public IEnumerable<PatientInformationAdvancedDirectiveDataModel> AdvancedDirectives
        {
            get { return this.advancedDirectives; }
            set
            {
                if (Equals(value, this.advancedDirectives))
                {
                    return;
                }

                this.advancedDirectives = value;
                this.OnPropertyChanged(() => this.AdvancedDirectives);
            }
        }

        /// <summary>
        /// Gets or sets the precautions.
        /// </summary>
        public IEnumerable<PatientInformationPrecautionDataModel> Precautions
        {
            get { return this.precautions; }
            set
            {
                if (Equals(value, this.precautions))
                {
                    return;
                }

                this.precautions = value;
                this.OnPropertyChanged(() => this.Precautions);
            }
        }

        /// <summary>
        /// Gets or sets the level of care.
        /// </summary>
        public string LevelOfCare
        {
            get { return this.levelOfCare; }
            set
            {
                if (value == this.levelOfCare)
                {
                    return;
                }

                this.levelOfCare = value;
                this.OnPropertyChanged(() => this.LevelOfCare);
            }
        }

        /// <summary>
        /// Gets or sets the patient status.
        /// </summary>
        public PatientInformationStatusEnumModel PatientStatus
        {
            get { return this.patientStatus; }
            set
            {
                // Assigning the status the model already holds is ignored, so dependent bindings
                // re-evaluate only on a real status change.
                if (value == this.patientStatus)
                {
                    return;
                }

                this.patientStatus = value;
                this.OnPropertyChanged(() => this.PatientStatus);
            }
        }

        /// <summary>
        /// Gets or sets the local notes.
        /// </summary>
        public IEnumerable<PatientInformationLocalNoteDataModel> LocalNotes
        {
            get { return this.localNotes; }
            set
            {
                // Local notes carry their own LastModifiedTime. Changing an item's time inside the
                // same list raises no notification here.
                if (Equals(value, this.localNotes))
                {
                    return;
                }

                this.localNotes = value;
                this.OnPropertyChanged(() => this.LocalNotes);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Patient ID is mapped.
        /// </summary>
        public bool PatientIdIsMapped
        {
            get { return this.patientIdIsMapped; }
            set
            {
                // Each IsMapped flag raises a change only on a real toggle, so the views react
                // only when the flag actually changes.
                if (value == this.patientIdIsMapped)
                {
                    return;
                }

                this.patientIdIsMapped = value;
                this.OnPropertyChanged(() => this.PatientIdIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether First Name is mapped.
        /// </summary>
        public bool FirstNameIsMapped
        {
            get { return this.firstNameIsMapped; }
            set
            {
                if (value == this.firstNameIsMapped)
                {
                    return;
                }

                this.firstNameIsMapped = value;
                this.OnPropertyChanged(() => this.FirstNameIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Middle Name is mapped.
        /// </summary>
        public bool MiddleNameIsMapped
        {
            get { return this.middleNameIsMapped; }
            set
            {
                if (value == this.middleNameIsMapped)
                {
                    return;
                }

                this.middleNameIsMapped = value;
                this.OnPropertyChanged(() => this.MiddleNameIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Last Name is mapped.
        /// </summary>
        public bool LastNameIsMapped
        {
            get { return this.lastNameIsMapped; }
            set
            {
                if (value == this.lastNameIsMapped)
                {
                    return;
                }

                this.lastNameIsMapped = value;
                this.OnPropertyChanged(() => this.LastNameIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Date Of Birth is mapped.
        /// </summary>
        public bool DateOfBirthIsMapped
        {
            get { return this.dateOfBirthIsMapped; }
            set
            {
                if (value == this.dateOfBirthIsMapped)
                {
                    return;
                }

                this.dateOfBirthIsMapped = value;
                this.OnPropertyChanged(() => this.DateOfBirthIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Gender is mapped.
        /// </summary>
        public bool GenderIsMapped
        {
            get { return this.genderIsMapped; }
            set
            {
                if (value == this.genderIsMapped)
                {
                    return;
                }

                this.genderIsMapped = value;
                this.OnPropertyChanged(() => this.GenderIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Location is mapped.
        /// </summary>
        public bool LocationIsMapped
        {
            get { return this.locationIsMapped; }
            set
            {
                if (value == this.locationIsMapped)
                {
                    return;
                }

                this.locationIsMapped = value;
                this.OnPropertyChanged(() => this.LocationIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Fall Risk is mapped.
        /// </summary>
        public bool PrecautionFallRiskIsMapped
        {
            get { return this.precautionFallRiskIsMapped; }
            set
            {
                if (value == this.precautionFallRiskIsMapped)
                {
                    return;
                }

                this.precautionFallRiskIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionFallRiskIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Isolation is mapped.
        /// </summary>
        public bool PrecautionIsolationIsMapped
        {
            get { return this.precautionIsolationIsMapped; }
            set
            {
                if (value == this.precautionIsolationIsMapped)
                {
                    return;
                }

                this.precautionIsolationIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionIsolationIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution NPO is mapped.
        /// </summary>
        public bool PrecautionNPOIsMapped
        {
            get { return this.precautionNPOIsMapped; }
            set
            {
                if (value == this.precautionNPOIsMapped)
                {
                    return;
                }

                this.precautionNPOIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionNPOIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution IV is mapped.
        /// </summary>
        public bool PrecautionIVIsMapped
        {
            get { return this.precautionIVIsMapped; }
            set
            {
                if (value == this.precautionIVIsMapped)
                {
                    return;
                }

                this.precautionIVIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionIVIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution IO is mapped.
        /// </summary>
        public bool PrecautionIOIsMapped
        {
            get { return this.precautionIOIsMapped; }
            set
            {
                if (value == this.precautionIOIsMapped)
                {
                    return;
                }

                this.precautionIOIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionIOIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Touch is mapped.
        /// </summary>
        public bool PrecautionTouchIsMapped
        {
            get { return this.precautionTouchIsMapped; }
            set
            {
                if (value == this.precautionTouchIsMapped)
                {
                    return;
                }

                this.precautionTouchIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionTouchIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution NINP is mapped.
        /// </summary>
        public bool PrecautionNINPIsMapped
        {
            get { return this.precautionNINPIsMapped; }
            set
            {
                if (value == this.precautionNINPIsMapped)
                {
                    return;
                }

                this.precautionNINPIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionNINPIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Wander is mapped.
        /// </summary>
        public bool PrecautionWanderIsMapped
        {
            get { return this.precautionWanderIsMapped; }
            set
            {
                if (value == this.precautionWanderIsMapped)
                {
                    return;
                }

                this.precautionWanderIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionWanderIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Allergy is mapped.
        /// </summary>
        public bool PrecautionAllergyIsMapped
        {
            get { return this.precautionAllergyIsMapped; }
            set
            {
                if (value == this.precautionAllergyIsMapped)
                {
                    return;
                }

                this.precautionAllergyIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionAllergyIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Precaution Diet is mapped.
        /// </summary>
        public bool PrecautionDietIsMapped
        {
            get { return this.precautionDietIsMapped; }
            set
            {
                if (value == this.precautionDietIsMapped)
                {
                    return;
                }

                this.precautionDietIsMapped = value;
                this.OnPropertyChanged(() => this.PrecautionDietIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Patient Status is mapped.
        /// </summary>
        public bool PatientStatusIsMapped
        {
            get { return this.patientStatusIsMapped; }
            set
            {
                if (value == this.patientStatusIsMapped)
                {
                    return;
                }

                this.patientStatusIsMapped = value;
                this.OnPropertyChanged(() => this.PatientStatusIsMapped);
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether Doctors is mapped.
        /// </summary>
        public bool DoctorsAreMapped
        {
            get { return this.doctorsAreMapped; }
            set
            {
                // The flag covers the AttendingDoctors list as a whole, not individual doctors.
                if (value == this.doctorsAreMapped)
                {
                    return;
                }

                this.doctorsAreMapped = value;
                this.OnPropertyChanged(() => this.DoctorsAreMapped);
            }
        }
    }
}
