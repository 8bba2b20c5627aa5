namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Model used to add a new site.
    /// </summary>
    public class AddSiteUiModel : SiteUiModel
    {
        /// <inheritdoc />
        public override bool IsPersisted => false;
    }
}
