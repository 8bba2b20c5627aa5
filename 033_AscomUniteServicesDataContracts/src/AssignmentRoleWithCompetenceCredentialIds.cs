namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// The contract used to handle assignment roles plus starting id of the competence credentials
    /// </summary>
    [DataContract]
    public class AssignmentRoleWithCompetenceCredentialIds : AssignmentRoleDataContract
    {
        /// <summary>
        /// Gets or sets property which holds assignment roles competence credentials ids
        /// </summary>
        [DataMember]
        public List<int>? CompetenceCredentialIds { get; set; }
    }
}
