namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates patient data model.
    /// </summary>
    public class PatientInformationDoctorDataModel : NotificationModel
    {
        #region Main properties
        /// <summary>
        /// Holds field value for <see cref="Type"/> property.
        /// </summary>
        private PatientInformationDoctorTypeEnumModel type;

        /// <summary>
        /// Holds field value for <see cref="Name"/> property.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets or sets the doctor type.
        /// </summary>
        public PatientInformationDoctorTypeEnumModel Type
        {
            get => this.type;
            set
            {
                // Unlike the plain note and diet models, this type notifies per property, so edits
                // to a doctor in a shown list update the UI.
                if (value == this.type)
                {
                    return;
                }

                this.type = value;
                this.OnPropertyChanged(() => this.Type);
            }
        }

        /// <summary>
        /// Gets or sets the doctor name.
        /// </summary>
        public string Name
        {
            get => this.name;
            set
            {
                // Ordinal value comparison; an equal name raises no change.
                if (value == this.name)
                {
                    return;
                }

                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }
        #endregion
    }
}
