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
        /// The site at the top of the organization tree, at the number the contract gives it.
        /// </summary>
        Site = 3,

        /// <summary>
        /// A kind one screen tests for that this version has no organization of: none carries it
        /// and it is never sent.
        /// </summary>
        SubProject = 17
    }
}
