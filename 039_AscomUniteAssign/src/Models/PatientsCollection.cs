namespace Ascom.Unite.Assign.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Ascom.Unite.UtilityLibrary.Extensions;
    using LocalizedResources;
    using Presentation.Facades.Models;
    using Prism.Mvvm;

    /// <summary>
    /// Model for an admitted patient.
    /// </summary>
    public class AdmittedPatientModel : BindableBase
    {
        private string fullName;

        private string age;

        private string gender;

        /// <summary>
        /// Initializes a new instance of the <see cref="AdmittedPatientModel" /> class.
        /// </summary>
        /// <param name="patientInfo">The patient info model.</param>
        public AdmittedPatientModel(PatientDemographicsDataModel patientInfo = null)
        {
            // With a null patient, the name, age and gender fields stay null, and Id and PatientId
            // would throw when read.
            this.PatientData = patientInfo;
            if (patientInfo != null)
            {
                // The middle name gets a space on each side only when present: "Ann", "B", "Lee"
                // gives "Ann B Lee", and without a middle name gives "Ann Lee".
                this.fullName = patientInfo.FirstName + (patientInfo.MiddleName != null ? $" {patientInfo.MiddleName} " : " ") + patientInfo.LastName;
                this.age = $"{patientInfo.Age}";
                // A missing gender, or any type other than Female or Male, is shown as "-".
                this.gender = (patientInfo.Gender?.Type == PatientInformationGenderTypeEnumModel.Female) ? "F" : ((patientInfo.Gender?.Type == PatientInformationGenderTypeEnumModel.Male) ? "M" : "-");
            }
        }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        public string FullName
        {
            get { return this.fullName; }
            set { this.SetProperty(ref this.fullName, value); }
        }

        /// <summary>
        /// Gets or sets the age.
        /// </summary>
        public string Age
        {
            get { return this.age; }
            set { this.SetProperty(ref this.age, value); }
        }

        /// <summary>
        /// Gets or sets the gender.
        /// </summary>
        public string Gender
        {
            get { return this.gender; }
            set { this.SetProperty(ref this.gender, value); }
        }

        /// <summary>
        /// Gets the patient info id, never null.
        /// </summary>
        public string Id => this.PatientData.Id;
        
        /// <summary>
        /// Gets the patient MRN, never null.
        /// </summary>
        public string PatientId => this.PatientData.PatientId;

        /// <summary>
        /// Gets the PatientInfo model.
        /// </summary>
        public PatientDemographicsDataModel PatientData { get; }

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public override string ToString() => this.FullName;

        /// <summary>
        /// Debug assert state is correct.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void ValidateState()
        {
        }
    }

    /// <summary>
    /// Collection of patients admitted to some location.
    /// </summary>
    public class PatientCollection : BindableBase
    {
        private LocationWithRolesModel locationWithRoles;
        /// <summary>
        /// Holds at most one entry per patient Id; Set and Add filter out Ids that are already
        /// held.
        /// </summary>
        private readonly List<AdmittedPatientModel> patients = new List<AdmittedPatientModel>();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PatientCollection" /> class.
        /// </summary>
        /// <param name="locationWithRoles">Location.</param>
        public PatientCollection(LocationWithRolesModel locationWithRoles)
        {
            this.locationWithRoles = locationWithRoles;
        }

        /// <summary>
        /// Set admitted patients.
        /// </summary>
        /// <param name="patientInfos">The admitted patient infos.</param>
        public void Set(params PatientDemographicsDataModel[] patientInfos)
        {
            // The list is cleared first, so the duplicate filter below checks only against
            // patients taken from this same call. Each one is inserted as the sequence is
            // enumerated, so a repeated Id in the input keeps only its first occurrence.
            this.patients.Clear();
            this.patients.AddRange(patientInfos.Where(pi => this.patients.All(admitted => admitted.Id != pi.Id)).Select(pi => new AdmittedPatientModel(pi)));
            // An empty property name tells WPF bindings that all properties changed, so Text,
            // Tooltip, IsEmpty and Patients refresh together.
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Add admitted patients.
        /// </summary>
        /// <param name="patientInfos">The admitted patient infos.</param>
        public void Add(params PatientDemographicsDataModel[] patientInfos)
        {
            // Patients whose Id is already held are skipped rather than replaced, so their
            // existing display values stay as they are.
            this.patients.AddRange(patientInfos.Where(pi => this.patients.All(admitted => pi.Id != admitted.Id)).Select(pi => new AdmittedPatientModel(pi)));
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Remove admitted patients.
        /// </summary>
        /// <param name="patientInfos">The admitted patient infos.</param>
        public void Remove(params PatientDemographicsDataModel[] patientInfos)
        {
            // ToList takes a snapshot, so removing from patients doesn't change the list while it
            // is being enumerated. Ids that aren't held are ignored.
            this.patients.ToList().Where(admitted => patientInfos.Any(pi => pi.Id == admitted.Id)).ForEach(admitted => this.patients.Remove(admitted));
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Clears all assigned patients.
        /// </summary>
        public void Clear()
        {
            this.patients.Clear();
            this.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Is the specified patient info id contained?
        /// </summary>
        /// <param name="patientInfoId">The patient info id.</param>
        /// <returns>
        /// Result.
        /// </returns>
        public bool ContainsPatientInfo(string patientInfoId) => this.patients.Any(p => p.Id == patientInfoId);

        /// <summary>
        /// Gets the admitted patients, never null.
        /// </summary>
        public IReadOnlyList<PatientDemographicsDataModel> Patients => this.patients.Select(admitted => admitted.PatientData).ToList();

        /// <summary>
        /// Gets a value indicating whether no patients were assigned.
        /// </summary>
        public bool IsEmpty => this.patients.Count == 0;
        
        /// <summary>
        /// Gets the text to be rendered, null if there are no patients.
        /// </summary>
        public string Text
        {
            get
            {
                switch (this.patients.Count)
                {
                    // Returns null rather than an empty string when there are no patients, so
                    // bindings can treat "no text" apart from blank text.
                    case 0: return null;
                    case 1: return this.patients.First().FullName;
                    // With more than one patient, shows the count in the localized format, for
                    // example 3 for three patients, instead of the names.
                    default: return string.Format(Strings.AssignmentView_MultiplePatients_Tooltip, this.patients.Count);
                }
            }
        }

        /// <summary>
        /// Gets the tooltip to be rendered, null if there are no patients.
        /// </summary>
        public string Tooltip
        {
            get
            {
                switch (this.patients.Count)
                {
                    case 0: return null;
                    case 1: return PatientToolTip(this.patients.First());
                    default:
                        var b = new StringBuilder();
                        this.patients.ToList().ForEach(patient =>
                        {
                            // Puts a line break only between entries, so there is none before the
                            // first line or after the last one.
                            if (b.Length > 0)
                            {
                                b.AppendLine();
                            }

                            b.Append(PatientToolTip(patient));
                        });
                        return b.ToString();
                }
            }
        }

        /// <summary>
        /// Name, age and gender joined by spaces, for example "Ann Lee 54 F".
        /// </summary>
        private static string PatientToolTip(AdmittedPatientModel patient) => patient.FullName + " " + patient.Age + " " + patient.Gender;
    }
}
