namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates patient note data model.
    /// </summary>
    public class PatientInformationNoteDataModel
    {
        /// <summary>
        /// Gets or sets the note text.
        /// </summary>
        public string Text { get; set; }
    }
}
