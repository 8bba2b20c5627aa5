namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Assignment area
    /// </summary>
    [DataContract]
    public class AssignmentAreaDataContract : IDataExtension
    {
        /// <summary>
        /// Gets or sets the id of the assignment area
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the timestamp
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        [DataMember]
        public string? Name { get; set; }

        /// <summary>
        /// Gets or sets the description
        /// </summary>
        [DataMember]
        public string? Description { get; set; }

        /// <summary>
        /// Gets or sets the MaxEscalationLevels
        /// </summary>
        [DataMember]
        public int MaxEscalationLevels { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the assignment area uses functional device addresses.
        /// </summary>
        [DataMember]
        public bool UsesFunctionalDeviceAddresses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the assignment area uses automatic start of new shifts.
        /// </summary>
        [DataMember]
        public bool UsesAutomaticShiftStart { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the assignment area is read only.
        /// </summary>
        [DataMember]
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether catchnet procedure changed.
        /// </summary>
        [DataMember]
        public bool IsCatchNetChanged { get; set; }

        /// <summary>
        /// Gets or sets a value indicating unavailable integration ids.
        /// </summary>
        [DataMember]
        public string? UnavailableIntegrationIds { get; set; }

        /// <summary>
        /// Gets or sets the work shift strategy.
        /// </summary>
        [DataMember]
        public WorkShiftStrategyDataContract? WorkShiftStrategy { get; set; }

        /// <summary>
        /// Gets or sets the work shift strategy (version 2).
        /// </summary>
        [DataMember]
        public WorkShiftStrategyV2DataContract? WorkShiftStrategyV2 { get; set; }

        /// <summary>
        /// Gets or sets the organization
        /// </summary>
        [DataMember]
        public OrganizationDataContract? Organization { get; set; }

        /// <summary>
        /// Gets or sets the zones
        /// </summary>
        [DataMember]
        public ICollection<ZoneDataContract>? Zones { get; set; }

        /// <summary>
        /// Gets or sets the zones version guid.
        /// </summary>
        [DataMember]
        public System.Guid ZonesVersionGuid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this assignment area has teams or not.
        /// </summary>
        [DataMember]
        public bool HasTeams { get; set; }

        /// <summary>
        /// Represent this instance with a string.
        /// </summary>
        /// <returns>The string representation</returns>
        public override string ToString()
        {
            // Null Name prints as the text "null" so the line always has the same shape; the other
            // fields are value types and cannot be null. Only Id, Name, level count and the two
            // flags appear, and zones, strategies and organization are left out, so the result
            // stays short enough for log lines. Format placeholders are positional, so adding a
            // field means appending a new index rather than renumbering the existing ones.
            return string.Format("{0}: {1} MaxLevels: {2}, UseAutoStart: {3}, IsReadOnly: {4}", this.Id, this.Name ?? "null", this.MaxEscalationLevels, this.UsesAutomaticShiftStart, this.IsReadOnly);
        }
    }
}
