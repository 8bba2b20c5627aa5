/*
 * MEF exports this shell view under the name "UserShell" as one shared instance. Its imported
 * UserShellViewModel becomes the DataContext for the view's bindings.
 */
using System.ComponentModel.Composition;
namespace Ascom.Unite.Presentation.Users.Views
{
	using System.Windows.Controls;

	using Prism.Mef.Regions;
	using ViewModels;

    [ViewExport("UserShell")]
    [PartCreationPolicy(CreationPolicy.Shared)]
	public partial class UserShell : UserControl
	{
	    [Import]
        public UserShellViewModel ViewModel
		{
            get { return DataContext as UserShellViewModel; }
            set
            {
                DataContext = value;
            }
		}

		public UserShell()
        {
            InitializeComponent();
		}
	}
}
