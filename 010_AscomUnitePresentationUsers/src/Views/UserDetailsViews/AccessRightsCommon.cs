namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Access configuration shown in CustomAccessConfigRegion for an Access messaging group; it
    /// hosts the custom access rights list.
    /// </summary>
    public class AccessRightsCommon : UserControl
    {
        public AccessRightsCommon()
        {
            Content = new CustomAccessRights();
        }
    }
}
