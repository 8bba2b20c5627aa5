namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates patient gender data model.
    /// </summary>
    public class PatientInformationGenderDataModel
    {
        /// <summary>
        /// Gets or sets the gender type.
        /// </summary>
        public PatientInformationGenderTypeEnumModel Type { get; set; }

        /// <summary>
        /// Gets or sets the gender text.
        /// </summary>
        public string Text { get; set; }
    }
}
