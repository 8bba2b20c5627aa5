namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Whether a user search asks for users with a given kind of assignment.
    /// </summary>
    public enum AssignmentRestrictionKind
    {
        DontCare,
        Assign
    }

    /// <summary>
    /// Assignment restrictions of a <see cref="UserSearchFilterModel"/>.
    /// </summary>
    public class UserAssignmentRestrictionKindsFilterModel
    {
        public AssignmentRestrictionKind AssignOrganizations { get; set; }
    }
}
