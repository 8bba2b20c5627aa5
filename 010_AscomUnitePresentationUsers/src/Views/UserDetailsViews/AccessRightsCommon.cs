namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.Windows.Controls;

    /// <summary>
    /// Access configuration shown in CustomAccessConfigRegion for an Access messaging group: the
    /// group's rights in two columns (RightsViewLeft, RightsViewRight of the messaging group view
    /// model), each saved when its check box changes.
    /// </summary>
    public partial class AccessRightsCommon : UserControl
    {
        public AccessRightsCommon()
        {
            InitializeComponent();
        }
    }
}
