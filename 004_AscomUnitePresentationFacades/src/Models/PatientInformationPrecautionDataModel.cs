namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates patient information precaution data model.
    /// </summary>
    public class PatientInformationPrecautionDataModel
    {
        /// <summary>
        /// Gets or sets the precaution text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the precaution type.
        /// </summary>
        public PatientInformationPrecautionTypeEnumModel Type { get; set; }
    }
}
