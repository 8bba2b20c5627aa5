/*
 * Code-behind for a view that lists organizations in a data grid and lets the user set IsIncluded
 * on several rows at once. The constructor passes the shell and facade services from the service
 * locator to the view model, which it reads from the XAML resources, and unloads that model when
 * the control unloads. Selection changes decide whether the bulk checkbox is shown and what state
 * it starts in. Clicking the checkbox copies its state onto every selected row.
 */
using Ascom.Unite.Assign.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Ascom.Unite.Assign.ApplicationParts.ActivationStressTest
{
    /// <summary>
    /// Interaction logic for ActivationStressTestView.xaml
    /// </summary>
    public partial class ActivationStressTestView : UserControl
    {
        public ActivationStressTestView()
        {
            // Must run before Model is read, because Model comes from the Resources dictionary
            // that the XAML fills.
            this.InitializeComponent();

            this.Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

            this.Unloaded += (sender, e) =>
                             {
                                 this.Model.Unload();
                             };
        }

        public ActivationStressTestViewModel Model
        {
            get { return (ActivationStressTestViewModel)this.Resources["ViewModel"]; }
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The bulk checkbox appears only when two or more rows are selected; with one or none
            // it is collapsed. When the rows disagree, for example two included and one not, it
            // starts unchecked.
            if (this.TheDataGrid.SelectedItems.Count > 1)
            {
                var anyItems = this.TheDataGrid.SelectedItems.Cast<OrganizationWithSelectionAndStatus>();

                if (anyItems != null)
                {
                    var first = anyItems.First();

                    if (anyItems.All(item => item.IsIncluded == first.IsIncluded))
                    {
                        this.IncludeSelected.IsChecked = first.IsIncluded;
                    }
                    else
                    {
                        this.IncludeSelected.IsChecked = false;
                    }

                    this.IncludeSelected.Visibility = Visibility.Visible;
                }
                else
                {
                    this.IncludeSelected.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                this.IncludeSelected.Visibility = Visibility.Collapsed;
            }
        }

        private void IncludeSelected_Click(object sender, RoutedEventArgs e)
        {
            var anyItems = this.TheDataGrid.SelectedItems.Cast<OrganizationWithSelectionAndStatus>();

            if (anyItems != null)
            {
                // An indeterminate (null) checkbox state leaves every row unchanged.
                if (this.IncludeSelected.IsChecked != null)
                {
                    foreach (var item in anyItems)
                    {
                        item.IsIncluded = this.IncludeSelected.IsChecked.Value;
                    }
                }
            }
        }
    }
}
