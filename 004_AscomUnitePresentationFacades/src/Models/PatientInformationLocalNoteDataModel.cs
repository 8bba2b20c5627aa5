using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates patient local note data model.
    /// </summary>
    public class PatientInformationLocalNoteDataModel
    {
        /// <summary>
        /// Gets or sets the local text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the local note last modified time (filled after successful local note update)
        /// </summary>
        public DateTime? LastModifiedTime { get; set; }
    }
}
