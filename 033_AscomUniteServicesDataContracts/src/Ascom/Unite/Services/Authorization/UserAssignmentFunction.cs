namespace Ascom.Unite.Services.Authorization
{
    /// <summary>
    /// The user assignment operations; each name is the claim value (AscomClaims) it needs.
    /// </summary>
    public enum UserAssignmentFunction
    {
        AssignmentActivate,
        AssignmentAreaCreate,
        AssignmentAreaDelete,
        AssignmentAreaRead,
        AssignmentAreaUpdate,
        TeamCreate,
        TeamDelete,
        TeamRead,
        TeamUpdate,
        UserAssignmentCreate,
        UserAssignmentRead,
        WorkShiftRead,
        WorkShiftTemplateCreate,
        WorkShiftTemplateDelete,
    }
}
