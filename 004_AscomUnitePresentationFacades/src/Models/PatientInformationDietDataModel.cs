namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates data model for patient information diet.
    /// </summary>
    public class PatientInformationDietDataModel
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text { get; set; }
    }
}
