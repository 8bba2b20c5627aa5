/*
 * MEF exports this view for the "UserCompetenceCredentialsRegion" region, and the Shared policy
 * means one instance per container. The imported view model is stored as the DataContext and read
 * back through the ViewModel property.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.ComponentModel.Composition;

    using Prism.Mef.Regions;
    using ViewModels;

    [ViewExport(RegionName = "UserCompetenceCredentialsRegion")]
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    public partial class UserCompetenceCredentials
    {
        [Import]
        public UserCompetenceCredentialsViewModel ViewModel
        {
            get { return DataContext as UserCompetenceCredentialsViewModel; }

            set
            {
                DataContext = value;
            }
        }

        public UserCompetenceCredentials()
        {
            InitializeComponent();
        }
    }
}
