/*
 * Code-behind for the custom access rights grid, where pressing Space toggles the selected
 * access-right group connection. The Exists flag is flipped first, and then that single connection
 * is sent to the view model's SetAccessRights as a one-item list. The MEF-imported view model is
 * kept as the DataContext, so bindings and handlers share one instance.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Ascom.Unite.Presentation.Users.Views;
    using Ascom.Unite.UtilityLibrary.Functional;
    using ViewModels;

    using Key = System.Windows.Input.Key;

    public partial class CustomAccessRights : UserControl
    {
        /// <summary>
        /// Setting this stores the view model as DataContext, and the getter reads it back,
        /// returning null if DataContext holds anything else.
        /// </summary>
        [Import]
        public UserDetailsViewModel ViewModel
        {
            get { return DataContext as UserDetailsViewModel; }

            set
            {
                DataContext = value;
            }
        }

        public CustomAccessRights()
        {
            InitializeComponent();
        }

        private void CustomAccessRightGroupsOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                var dataGrid = sender as DataGrid;
                if (dataGrid != null)
                {
                    var accessRightGroupConnection = dataGrid.SelectedItem as AccessRightGroupConnection;
                    if (accessRightGroupConnection != null)
                    {
                        // Flipped before the call so the view model receives the new state; only
                        // the selected row is sent, not the whole grid.
                        accessRightGroupConnection.Exists = !accessRightGroupConnection.Exists;
                        ViewModel.SetAccessRights(Seq.One(accessRightGroupConnection).ToList());
                    }
                }
            }
        }

        private void CustomAccessRightGroupsOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
    }
}
