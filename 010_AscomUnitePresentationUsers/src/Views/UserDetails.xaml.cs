using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Users.ViewModels;

namespace Ascom.Unite.Presentation.Users.Views
{
    /// <summary>
    /// Presents detailed user information and account settings. Add or edit users.
    /// </summary>
    [ViewExport("UserDetails")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UserDetails : UserControl
    {
        /// <summary>
        /// Create a new instance of <see cref="UserDetails" />.
        /// </summary>
        public UserDetails()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Interface to the view-specific data and action interface.
        /// This is handled by the <see cref="UserDetailsViewModel"/>
        /// </summary>
        [Import]
        public UserDetailsViewModel ViewModel
        {
            get { return DataContext as UserDetailsViewModel; }
            set
            {
                DataContext = value;
                // These are wired in the setter because MEF assigns the view model after
                // InitializeComponent, so the named controls already exist; the callbacks let the
                // view model move focus without knowing the view.
                ViewModel.Accordion = Accordion;
                ViewModel.SelectFirstNameField = () => { controlUserInformation.TextFirstname.Focus(); };
                ViewModel.SelectUserNameField = () => { controlUserAccounts.TextUsername.Focus(); };
            }
        }
    }
}
