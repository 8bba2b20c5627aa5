namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Department is the first member and the default for an unset kind.
    /// </summary>
    public enum OrganizationKindModel
    {
        Department,
        Unit,
        Custom,
        /// <summary>
        /// Names the other parts use; they have no data-contract counterpart.
        /// </summary>
        Application,
        CareRelated,
        CommandChain,
        Customer,
        Generic,
        Global,
        Group,
        LocalOperator,
        Organization,
        PhysicalSecurity,
        Root,
        Site,
        State,
        SubNetwork,
        SubProject
    }
}
