namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;

    /// <summary>
    /// The check user dependency data contract.
    /// </summary>
    public class CheckUserDependenciesDataContract
    {
        /// <summary>
        /// Gets or sets the dependencies.
        /// </summary>
        public IEnumerable<UserDependenciesDataContract>? Dependencies { get; set; }

        /// <summary>
        /// Gets or sets the work shift assignments.
        /// </summary>
        public IEnumerable<WorkShiftAssignmentDataContract>? WorkShiftAssignments { get; set; }

        /// <summary>
        /// Gets or sets the data links.
        /// </summary>
        public IEnumerable<DataLinkDataContract>? DataLinks { get; set; }

        /// <summary>
        /// Gets or sets the assignment areas where active.
        /// </summary>
        public IEnumerable<AssignmentAreaDataContract>? AssignmentAreasWhereActive { get; set; }

        /// <summary>
        /// Gets or sets the catch net procedures.
        /// </summary>
        public IEnumerable<CatchNetProcedureDataContract>? CatchNetProcedures { get; set; }

        /// <summary>
        /// Gets or sets the rtls badge.
        /// </summary>
        public RtlsBadgeDataContract? RtlsBadge { get; set; }

        /// <summary>
        /// Gets or sets the multicast groups.
        /// </summary>
        public IEnumerable<string>? MulticastGroups { get; set; }
    }
}
