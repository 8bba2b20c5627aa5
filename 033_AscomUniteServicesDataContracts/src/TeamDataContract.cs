using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a Team.
    /// </summary>
    [DataContract]
    public class TeamDataContract
    {
        #region Properties

        /// <summary> 
        /// The identity of the Team.
        /// </summary> 
        [DataMember]
        public int Id { get; set; }

        /// <summary> 
        /// Concurrency timestamp
        /// </summary> 
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary> 
        /// The unique name.
        /// </summary> 
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// The kind of the Team, e.g. degignates what functionality goes with it.
        /// </summary>
        [DataMember]
        public TeamKindDataContract Kind { get; set; }

        /// <summary>
        /// If Roles are meaningful for the use in this Team.
        /// </summary>
        [DataMember]
        public bool UseRoles { get; set; }

        /// <summary>
        /// The assignment area.
        /// </summary>
        [DataMember]
        public AssignmentAreaDataContract AssignmentArea { get; set; } 
        #endregion
    }
}
