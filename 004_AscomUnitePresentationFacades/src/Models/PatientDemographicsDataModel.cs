/*
 * Holds one patient's demographic record as a bindable model on TimestampModel: identifiers,
 * names, gender, birth date, admission location, status and state, a timestamp, and whether the
 * current user is restricted. Every setter first compares the new value with the stored one and
 * returns without notifying when they match, so assigning the same data again raises nothing. Age
 * has no field of its own; it is computed from BirthDate on each read, and the BirthDate setter
 * raises notifications for both properties.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using Ascom.Unite.UtilityLibrary.Extensions;
    using System;

    #endregion

    #region Public types

    public class PatientDemographicsDataModel : TimestampModel {
        #region Public properties

        public string Id {
            get {
                return this.id;
            }
            set {
                // String == compares contents ordinally, so an equal string from a different
                // source is treated as unchanged, while null and an empty string count as
                // different.
                if (value == this.id) {
                    return;
                }

                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string PatientId {
            get {
                return this.patientId;
            }
            set {
                if (value == this.patientId) {
                    return;
                }

                this.patientId = value;
                this.OnPropertyChanged(() => this.PatientId);
            }
        }

        /// <summary>
        /// TimeDate and BirthDate are separate values, and only BirthDate affects Age.
        /// </summary>
        public DateTime? TimeDate {
            get {
                return this.timeDate;
            }
            set {
                // Calling Equals on a DateTime? works even when it has no value. Assigning null
                // over null returns here, while null over a date, or a different date, goes on to
                // be stored.
                if (value.Equals(this.timeDate)) {
                    return;
                }

                this.timeDate = value;
                this.OnPropertyChanged(() => this.TimeDate);
            }
        }

        public PatientInformationStatusTypeModel Status {
            get {
                return this.status;
            }
            set {
                if (value == this.status) {
                    return;
                }

                this.status = value;
                this.OnPropertyChanged(() => this.Status);
            }
        }

        public PatientInformationStateEnumModel State {
            get {
                return this.state;
            }
            set {
                if (value == this.state) {
                    return;
                }

                this.state = value;
                this.OnPropertyChanged(() => this.State);
            }
        }

        public string FirstName {
            get {
                return this.firstName;
            }
            set {
                if (value == this.firstName) {
                    return;
                }

                this.firstName = value;
                this.OnPropertyChanged(() => this.FirstName);
            }
        }

        public string MiddleName {
            get {
                return this.middleName;
            }
            set {
                if (value == this.middleName) {
                    return;
                }

                this.middleName = value;
                this.OnPropertyChanged(() => this.MiddleName);
            }
        }

        public string LastName {
            get {
                return this.lastName;
            }
            set {
                if (value == this.lastName) {
                    return;
                }

                this.lastName = value;
                this.OnPropertyChanged(() => this.LastName);
            }
        }

        public PatientInformationGenderDataModel Gender {
            get {
                return this.gender;
            }
            set {
                if (value == this.gender) {
                    return;
                }

                this.gender = value;
                this.OnPropertyChanged(() => this.Gender);
            }
        }

        public DateTime? BirthDate {
            get {
                return this.birthDate;
            }
            set {
                if (value.Equals(this.birthDate)) {
                    return;
                }

                this.birthDate = value;
                this.OnPropertyChanged(() => this.BirthDate);
                // Age is derived, so this call is its only change notification; without it,
                // listeners would keep the old age after BirthDate changes.
                this.OnPropertyChanged(() => this.Age);
            }
        }

        /// <summary>
        /// The null-conditional operator makes Age null whenever BirthDate is null; otherwise Age
        /// is whatever AgeInYears returns for that date, computed again on each read.
        /// </summary>
        public int? Age => this.BirthDate?.AgeInYears();

        public string AdmittedLocation {
            get {
                return this.admittedLocation;
            }
            set {
                if (value == this.admittedLocation) {
                    return;
                }

                this.admittedLocation = value;
                this.OnPropertyChanged(() => this.AdmittedLocation);
            }
        }

        /// <summary>
        /// AdmittedLocation, AdmittedLocationId and AdmittedLocationType are independent
        /// properties, and changing one does not update the others.
        /// </summary>
        public int AdmittedLocationId {
            get {
                return this.admittedLocationId;
            }
            set {
                if (value == this.admittedLocationId) {
                    return;
                }

                this.admittedLocationId = value;
                this.OnPropertyChanged(() => this.AdmittedLocationId);
            }
        }

        public PatientInformationLocationTypeEnumModel AdmittedLocationType {
            get {
                return this.admittedLocationType;
            }
            set {
                if (value == this.admittedLocationType) {
                    return;
                }

                this.admittedLocationType = value;
                this.OnPropertyChanged(() => this.AdmittedLocationType);
            }
        }

        public bool CurrentUserIsRestricted {
            get {
                return this.currentUserIsRestricted;
            }
            set {
                // The same skip-if-unchanged rule applies here: setting false on a fresh object,
                // where the flag is already false, raises nothing.
                if (value == this.currentUserIsRestricted) {
                    return;
                }

                this.currentUserIsRestricted = value;
                this.OnPropertyChanged(() => this.CurrentUserIsRestricted);
            }
        }

        #endregion

        #region Non-public properties

        private string id;

        private string patientId;

        private PatientInformationStateEnumModel state;

        private PatientInformationStatusTypeModel status;

        private string firstName;

        private string middleName;

        private string lastName;

        private PatientInformationGenderDataModel gender;

        private DateTime? birthDate;

        private string admittedLocation;

        private int admittedLocationId;

        /// <summary>
        /// Declared without a modifier, this field is private by default, like the others.
        /// </summary>
        PatientInformationLocationTypeEnumModel admittedLocationType;

        private bool currentUserIsRestricted;

        private DateTime? timeDate;

        #endregion
    }

    #endregion
}
