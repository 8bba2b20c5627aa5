/*
 * Code-behind for the navigation side panel bound to NavigationPanelViewModel. Clicks on the
 * panel's sections set IsExpanded or one of the view model's section flags, leaving navigation
 * itself to the view model. Choosing an application settings widget passes that widget's view
 * model and its header text to SetSelectedApplication and records the list index. When the view
 * model raises NavigateExceptionEvent, the list goes back to that index. The Applications entry is
 * enabled while the widget list has items.
 */
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    public partial class NavigationPanel
    {
        /// <summary>
        /// Index of the last widget passed to the view model. It starts at 0, so a failure before
        /// any recorded choice returns to the first widget.
        /// </summary>
        private int previousSelectionId = 0;

        public NavigationPanel()
        {
            InitializeComponent();

            // The settings widgets reach the list after its data context is set, so the
            // Applications entry is enabled as they arrive.
            ((INotifyCollectionChanged)ApplicationSettingsWidgetList.Items).CollectionChanged += (sender, args) =>
            {
                if (DataContext is NavigationPanelViewModel viewModel)
                {
                    viewModel.ApplicationsViewEnabled = ApplicationSettingsWidgetList.Items.Count > 0;
                }
            };
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each list item must be a UserControl whose Content is a TextBlock (the header) and
            // whose DataContext is an ApplicationSettingsWidgetViewModel; other shapes throw
            // InvalidCastException. A cleared selection (null item) is ignored.
            var listBox = sender as Selector;
            if (listBox?.SelectedItem != null)
            {
                var viewModel = (NavigationPanelViewModel)DataContext;
                var selectedItem = (UserControl)listBox.SelectedItem;
                var header = ((TextBlock)selectedItem.Content).Text;
                var applicationSettingsWidget = (ApplicationSettingsWidgetViewModel)selectedItem.DataContext;
                viewModel.SetSelectedApplication(applicationSettingsWidget, header);
                // The index is recorded only when the sender is a ListBox; other Selector types
                // still navigate but leave the previous index unchanged.
                var listBoxSelection = sender as ListBox;
                if (listBoxSelection != null)
                {
                    previousSelectionId = listBoxSelection.SelectedIndex;
                }
            }
        }

        private void OnApplicationSettingsWidgetListDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox != null)
            {
                var viewModel = (NavigationPanelViewModel)DataContext;
                viewModel.ApplicationsViewEnabled = listBox.Items.Count > 0;
                // Unsubscribing before subscribing keeps a repeated DataContext change on the same
                // view model from attaching the handler twice. The subscription goes to this
                // panel's DataContext, not the list's.
                viewModel.NavigateExceptionEvent -= NavPanelViewModel_NavigateExceptionEvent;
                viewModel.NavigateExceptionEvent += NavPanelViewModel_NavigateExceptionEvent;
            }
        }

        private void NavPanelViewModel_NavigateExceptionEvent()
        {
            // Setting the index raises SelectionChanged, which passes the restored widget to
            // SetSelectedApplication again.
            ApplicationSettingsWidgetList.SelectedIndex = this.previousSelectionId;
        }

        private void GridCollapsed_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            // Clicking the collapsed area expands the panel; the handler below collapses it from
            // the expanded area.
            navigationPanelViewModel.IsExpanded = true;
        }

        private void GridExpaned_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.IsExpanded = false;
        }

        /// <summary>
        /// These section handlers only set their own flag to true and never clear any flag.
        /// </summary>
        private void ServerText_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.ServerViewSelected = true;
        }

        private void SiteText_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.SiteViewSelected = true;
        }

        private void Infrastructure_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.InfrastructureViewSelected = true;
        }

        private void Organizations_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.OrganizationViewSelected = true;
        }

        private void Locations_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.LocationViewSelected = true;
        }

        private void Integrations_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.IntegrationViewSelected = true;
        }

        private void DevicesAndNumbers_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.DevicesAndNumbersViewSelected = true;
        }

        private void Users_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            navigationPanelViewModel.UserViewSelected = true;
        }

        private void Applications_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // No part exports an "Applications" screen: the entry opens the chosen settings
            // widget's screen, the first widget's until another is chosen.
            if (ApplicationSettingsWidgetList.SelectedItem == null && ApplicationSettingsWidgetList.Items.Count > 0)
            {
                // Setting the index raises SelectionChanged, and OnSelectionChanged opens the
                // first widget. The method returns early because that path already navigates.
                ApplicationSettingsWidgetList.SelectedIndex = 0;
                return;
            }

            var navigationPanelViewModel = (NavigationPanelViewModel)DataContext;
            // Reached when a widget is already selected or the list is empty; it only raises the
            // view model's application settings flag.
            navigationPanelViewModel.AppSettingsViewSelected = true;
        }
    }
}
