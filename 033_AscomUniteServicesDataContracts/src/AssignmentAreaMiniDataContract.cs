namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Assignment area
    /// </summary>
    [DataContract]
    public class AssignmentAreaMiniDataContract
    {
        /// <summary>
        /// Gets or sets the id of the assignment area
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the organization id
        /// </summary>
        [DataMember]
        public int OrganizationId { get; set; }

        /// <summary>
        /// Gets or sets the work shift strategy.
        /// </summary>
        [DataMember]
        public int WorkShiftStrategyV2 { get; set; }
    }
}
