using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// One escalation level of an event, with its assignment target.
    /// </summary>
    [DataContract]
    public class EventLevelDataContract : IDataExtension
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the assignment role id.
        /// </summary>
        /// <value>The assignment role id.</value>
        [DataMember]
        public int? AssignmentRoleId { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        /// <value>The event lite.</value>
        [DataMember]
        public EventLiteDataContract Event { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [for all assigned].
        /// </summary>
        /// <value>
        /// <c>true</c> if [for all assigned]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool ForAllAssigned { get; set; }

        /// <summary>
        /// Gets or sets the kind of devices assigned.
        /// </summary>
        /// <value>The kind of device that is assigned.</value>
        [DataMember]
        public KindAssignedEnumDataContract KindAssigned { get; set; }

        /// <summary>
        /// Area in which this level's assignment applies.
        /// </summary>
        [DataMember]
        public int AssignmentAreaId { get; set; }

        /// <summary>
        /// Event parts are left empty when Event is null.
        /// </summary>
        public override string ToString()
        {
            return $"L:{Level}, E:{Event?.Id} {Event?.Name}, {KindAssigned}, R:{AssignmentRoleId}";
        }

        #endregion Public Properties
    }
}
