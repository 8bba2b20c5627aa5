namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Department is the first member and the default for an unset kind.
    /// </summary>
    public enum OrganizationKindModel
    {
        Department,
        Unit,
        Custom
    }
}
