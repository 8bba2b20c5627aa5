namespace Ascom.Unite.Assign.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// Holder for validation of assignments.
    /// </summary>
    public class AssignmentValidationModel
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentValidationModel" /> class.
        /// </summary>
        /// <param name="unassignedRole">Role lacking location(s), never null.</param>
        /// <param name="unassignedEvents">Events without a role, never null or empty.</param>
        public AssignmentValidationModel(RoleAssignmentModel unassignedRole, IEnumerable<EventLiteWithLocationLiteModel> unassignedEvents)
        {
            // The role is stored without a check, but ToString dereferences Role.Name, so a null
            // role only fails when the model is printed.
            this.UnassignedRole = unassignedRole;
            // Copying the events into a list fixes them at construction, so later changes to the
            // source sequence don't show, and a lazy query runs only once.
            this.UnhandledEvents = unassignedEvents.ToList();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the role that is lacking location(s).
        /// </summary>
        public RoleAssignmentModel UnassignedRole
        {
            get;
        }

        /// <summary>
        /// Gets the events without a role.
        /// </summary>
        public IReadOnlyList<EventLiteWithLocationLiteModel> UnhandledEvents
        {
            get;
        }
        #endregion

        #region Overriden		
        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public override string ToString() => this.UnassignedRole.Role.Name + " => {" + this.UnhandledEvents.ToString(e => e.Name) + "}";
        #endregion
    }
}
