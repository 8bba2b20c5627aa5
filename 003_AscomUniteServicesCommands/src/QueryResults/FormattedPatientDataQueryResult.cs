namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Runtime.Serialization;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class FormattedPatientDataQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public string PatientId { get; set; }

        /// <value>
        /// The formatted patient data.
        /// </value>
        [DataMember]
        public string FormattedPatientData { get; set; }
    }
}
