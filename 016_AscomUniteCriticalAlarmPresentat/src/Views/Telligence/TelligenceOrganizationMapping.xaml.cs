/*
 * Code-behind for a view that maps organizations. It creates its own view model as DataContext,
 * which the imported ViewModel property can replace. Mouse handlers forward clicks to the view
 * model's add and delete commands only when the view model and command exist and CanExecute allows
 * it. The search box shows a localized gray placeholder that the focus handlers swap with user
 * text. Loaded handlers fill header text blocks from localized resources, and a size handler fits
 * the data grid to the grid row around it.
 */
using System.ComponentModel.Composition;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation.Facades.Extensions;
using Grid = System.Windows.Controls.Grid;
using TextBox = System.Windows.Controls.TextBox;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views.Telligence
{
    /// <summary>
    /// Interaction logic for TelligenceOrganizationMapping.xaml
    /// </summary>
    public partial class TelligenceOrganizationMapping : UserControl
    {
        #region Fields
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());
        #endregion
        public TelligenceOrganizationMapping()
        {
            this.InitializeComponent();
            // Set here so the view works on its own; a later assignment to the imported ViewModel
            // property replaces this instance.
            this.DataContext = new TelligenceOrganizationMappingViewModel();
            this.SearchExternalOrganizations.GotFocus += this.SearchExternalOrganizations_OnGotFocus;
            this.SearchExternalOrganizations.LostFocus += this.SearchExternalOrganizations_OnLostFocus;
            // The placeholder is the localized search text in dark gray; the focus handlers
            // compare against the same resource string to tell it apart from typed text.
            this.SearchExternalOrganizations.Text = resourceManager.GetStringSafe("Integrations.Search");
            SearchExternalOrganizations.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
        }
        [Import]
        public TelligenceOrganizationMappingViewModel ViewModel
        {
            get
            {
                return this.DataContext as TelligenceOrganizationMappingViewModel;
            }
            set
            {
                this.DataContext = value;
            }
        }

        private void ImgDeleteCross_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = this.DataContext as TelligenceOrganizationMappingViewModel;
            if (viewModel == null)
            {
                return;
            }

            // A missing command or a false CanExecute makes the click do nothing.
            if (viewModel.DeleteDeptCommand == null)
            {
                return;
            }

            if (viewModel.DeleteDeptCommand.CanExecute())
            {
                viewModel.DeleteDeptCommand.Execute();
            }
        }

        /// <summary>
        /// Clicking the name and clicking the organization grid both run AddDeptCommand with the
        /// same checks.
        /// </summary>
        private void TxtName_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = this.DataContext as TelligenceOrganizationMappingViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.AddDeptCommand == null)
            {
                return;
            }

            if (viewModel.AddDeptCommand.CanExecute())
            {
                viewModel.AddDeptCommand.Execute();
            }
        }

        private void SearchExternalOrganizations_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Only the localized placeholder text is cleared, so text the user typed stays in the
            // box after focus.
            if (this.SearchExternalOrganizations.Text == resourceManager.GetStringSafe("Integrations.Search"))
            {
                this.SearchExternalOrganizations.Text = string.Empty;
            }

            // Focus always switches to black 12-point text, whether or not the placeholder was
            // cleared.
            SearchExternalOrganizations.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            SearchExternalOrganizations.FontSize = 12;
        }

        private void SearchExternalOrganizations_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Only fully empty text brings back the placeholder, so text made of spaces stays; the
            // font size set on focus is left as it is.
            if (string.IsNullOrEmpty(this.SearchExternalOrganizations.Text))
            {
                this.SearchExternalOrganizations.Text = resourceManager.GetStringSafe("Integrations.Search");
                SearchExternalOrganizations.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
            }
        }

        private void TxtUniteOrg_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The cast check skips senders that are not text blocks; each Loaded handler sets one
            // header from its own resource key.
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Unite.Department");
            }
        }

        private void TxtMappedTo_OnLoaded(object sender, RoutedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Mapped.To");
            }
        }

        private void TxtRoomsMapped_OnLoaded(object sender, RoutedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Rooms");
            }
        }

        private void TxtBedsMapped_OnLoaded(object sender, RoutedEventArgs e)
        {
            var textBlock = sender as TextBlock;
            if (textBlock != null)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Beds");
            }
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var _sender = sender as Grid;
            if (_sender != null)
            {
                // Reads the second row, so the grid must have at least two rows; a row of 230
                // gives the data grid height 200, and a row of 30 or less leaves the height
                // unchanged.
                var rowheight = _sender.RowDefinitions[1].ActualHeight;
                if (rowheight > 30)
                {
                    this.TelligenceOrganizationsDataGrid.Height = rowheight - 30;
                }

            }
        }

        private void DgUniteOrganization_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = this.DataContext as TelligenceOrganizationMappingViewModel;
            if (viewModel == null)
            {
                return;
            }

            if (viewModel.AddDeptCommand == null)
            {
                return;
            }

            if (viewModel.AddDeptCommand.CanExecute())
            {
                viewModel.AddDeptCommand.Execute();
            }
        }
    }
}
