/*
 * Code-behind for a WPF view that pairs a location picked in a tree with a row of a location grid.
 * The constructor creates a view model as DataContext and gives both search boxes a grey localized
 * placeholder, which the focus handlers clear and restore. Tree selection is pushed into the view
 * model's SelectedTelligenceLocation. Clicks on delete, skip and grid rows run view-model commands
 * after CanExecute. Skip then moves the tree selection to the item the view model returns.
 * Hovering a grid row finds that row's help text block, fills it with a message based on the
 * current selection, and keeps it in a field so the leave and click handlers can hide it.
 */
using System;
using System.ComponentModel.Composition;
using System.Resources;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views.Telligence
{
    public partial class TelligenceLocationMapping
    {
        /// <summary>
        /// Help text block of the last hovered row. It stays null until the first MouseEnter finds
        /// one, and the leave and click handlers reuse it to hide the message.
        /// </summary>
        private TextBlock rowMappingHelpTextBlock;

        /// <summary>
        /// Every placeholder, label, dialog text and most help messages in this view are read from
        /// this resource set in the executing assembly.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        public TelligenceLocationMapping()
        {
            InitializeComponent();
            // An instance is created here so the view works without composition; the Import on
            // ViewModel replaces it if composition sets that property.
            DataContext = new TelligenceLocationMappingViewModel();

            SearchTelligenceLocations.GotFocus += SearchTelligenceLocations_OnGotFocus;
            SearchTelligenceLocations.LostFocus += SearchTelligenceLocations_OnLostFocus;
            // The focus handlers compare Text against this same localized string to tell the
            // placeholder from typed text, so the key must stay identical there.
            SearchTelligenceLocations.Text = resourceManager.GetStringSafe("Integrations.Search");
            SearchTelligenceLocations.Foreground = new SolidColorBrush(Colors.DarkGray);


            SearchUniteLocations.GotFocus += SearchUniteLocations_OnGotFocus;
            SearchUniteLocations.LostFocus += SearchUniteLocations_OnLostFocus;
            SearchUniteLocations.Text = resourceManager.GetStringSafe("Integrations.Search");
            SearchUniteLocations.Foreground = new SolidColorBrush(Colors.DarkGray);
        }

        /// <summary>
        /// Both accessors go through DataContext, so bindings and code share one instance; the
        /// getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        public TelligenceLocationMappingViewModel ViewModel
        {
            get => DataContext as TelligenceLocationMappingViewModel;
            set => DataContext = value;
        }

        private void ImgDeleteCross_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Without a view model or a delete command the click does nothing.
            if (!(DataContext is TelligenceLocationMappingViewModel viewModel) || viewModel.DeleteLocationCommand is null)
            {
                return;
            }

            if (viewModel.DeleteLocationCommand.CanExecute())
            {
                viewModel.DeleteLocationCommand.Execute();
            }
        }

        private void TelligenceLocationsTreeView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A TreeView's selection can't be bound, so the chosen nurse-call location is handed on here.
            if (DataContext is TelligenceLocationMappingViewModel viewModel)
            {
                viewModel.SelectedTelligenceLocation = e.NewValue as LocationUiMappingModel;
            }
        }

        private void BtnSkip_OnClick(object sender, RoutedEventArgs e)
        {
            // Read first because the same item is passed to SelectNextItemInListAfterSkip after
            // the command has run.
            var selectedItem = TelligenceLocationsTreeView.SelectedItem as LocationUiMappingModel;

            // Top nodes cannot be skipped: a warning dialog is shown and nothing else changes. A
            // null selection passes this check.
            if (selectedItem != null && selectedItem.IsTopNode)
            {
                CommonDialogHelpers.ShowInformationDialog(resourceManager, "Integrations.User.Skipping.DutyArea.Error.Title", "Integrations.User.Skipping.DutyArea.Error.Statement", ModalDialogIconType.Warning);
                return;
            }

            var viewModel = DataContext as TelligenceLocationMappingViewModel;
            if (viewModel is null)
            {
                return;
            }

            if (!(viewModel.SkipLocationCommand is null))
            {
                if (viewModel.SkipLocationCommand.CanExecute())
                {
                    viewModel.SkipLocationCommand.Execute();
                }
            }

            // This runs even when the command is missing or CanExecute is false, so the tree
            // selection still moves to whatever item the view model returns.
            LocationUiMappingModel locationUiMappingModel = viewModel.SelectNextItemInListAfterSkip(selectedItem);
            SelectTreeViewItem(TelligenceLocationsTreeView, locationUiMappingModel);
        }

        #region Focus changed event handlers

        private void SearchTelligenceLocations_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Only the exact placeholder text is cleared, so text the user typed survives a later
            // refocus.
            if (SearchTelligenceLocations.Text == resourceManager.GetStringSafe("Integrations.Search"))
            {
                SearchTelligenceLocations.Text = string.Empty;
            }

            SearchTelligenceLocations.Foreground = new SolidColorBrush(Colors.Black);
            // Lost focus does not reset this size, so it stays at 12 after the first focus.
            SearchTelligenceLocations.FontSize = 12;
        }

        private void SearchTelligenceLocations_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Only an empty box gets the grey placeholder back; typed text keeps the black
            // foreground set on focus.
            if (string.IsNullOrEmpty(SearchTelligenceLocations.Text))
            {
                SearchTelligenceLocations.Text = resourceManager.GetStringSafe("Integrations.Search");
                SearchTelligenceLocations.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
        }

        private void SearchUniteLocations_OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (SearchUniteLocations.Text == resourceManager.GetStringSafe("Integrations.Search"))
            {
                SearchUniteLocations.Text = string.Empty;
            }

            SearchUniteLocations.Foreground = new SolidColorBrush(Colors.Black);
            SearchUniteLocations.FontSize = 12;
        }

        private void SearchUniteLocations_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(SearchUniteLocations.Text))
            {
                SearchUniteLocations.Text = resourceManager.GetStringSafe("Integrations.Search");
                SearchUniteLocations.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
        }

        #endregion

        #region Load event handlers

        private void TxtMappedTo_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Mapped.To");
            }
        }

        #endregion

        #region Mouse events

        private void ClickToMapBorder_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var viewModel = this.DataContext as TelligenceLocationMappingViewModel;
            if ((viewModel == null) || (viewModel.AddLocationMapCommand == null))
            {
                return;
            }

            // A top node selected in the tree cannot be mapped, so the click is ignored.
            if (viewModel.SelectedTelligenceLocation != null && viewModel.SelectedTelligenceLocation.IsTopNode)
            {
                return;
            }

            // GetRowItem returns null for rows that are already mapped, so clicking such a row
            // does nothing.
            var locationUiMappingModel = this.GetRowItem(sender);
            if (locationUiMappingModel == null || (locationUiMappingModel.IsNotMappable))
            {
                return;
            }

            // Hides the hover message that MouseEnter showed for this row before the mapping
            // command runs.
            this.rowMappingHelpTextBlock.Visibility = Visibility.Hidden;

            if (viewModel.AddLocationMapCommand.CanExecute())
            {
                viewModel.AddLocationMapCommand.Execute();
            }
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is Grid grid)
            {
                // Example: row 1 at 300 gives the tree 260 and the headers and grid 290 each; at
                // 40 or less nothing is resized, which avoids zero or negative heights.
                var height = grid.RowDefinitions[1].ActualHeight;
                if(height > 40)
                {
                    this.TelligenceLocationsTreeView.Height = height - 40;
                    this.TelligenceLocationsDataGridHeaders.Height = height - 10;
                    this.LocationMapsDataGrid.Height = height - 10;
                }
            }
        }

        private void TxtTelligenceUniteLocations_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                textBlock.Text = resourceManager.GetStringSafe("Integrations.Unite.Locations");
            }
        }

        private void LocationMapsDataGrid_OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            var row = e.Row;
            if (row != null)
            {
                // Handlers are attached as each row container loads and detached in the unloading
                // handler, so recycled rows do not collect duplicate subscriptions.
                row.MouseEnter += this.LocationMapsDataGrid_OnMouseEnter;
                row.MouseLeave += this.LocationMapsDataGrid_OnMouseLeave;
            }
        }

        private void UniteTelligenceMaps_OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            var row = e.Row;
            if (row != null)
            {
                row.MouseEnter -= this.LocationMapsDataGrid_OnMouseEnter;
                row.MouseLeave -= this.LocationMapsDataGrid_OnMouseLeave;
            }
        }

        private void LocationMapsDataGrid_OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (this.rowMappingHelpTextBlock != null)
            {
                this.rowMappingHelpTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void LocationMapsDataGrid_OnMouseEnter(object sender, MouseEventArgs e)
        {
            // Rows already mapped, or whose DataContext is not a LocationTreeItem, show no help
            // message.
            LocationUiMappingModel locationUiMappingModel = this.GetRowItem(sender);
            if(locationUiMappingModel == null)
            {
                return;
            }

            string helpMessage;

            // Messages are chosen in priority order. A top node selected in the tree comes first.
            // Next is a row that cannot be mapped, or an unmapped top-node row. Then comes a
            // click-to-map text when a tree location is selected. Otherwise the user is prompted
            // to select one. The first and last keys are built from SelectedIntegrationName; for
            // example, a name X gives "X.Select.Location.To.Map".
            if (this.ViewModel.SelectedTelligenceLocation != null && this.ViewModel.SelectedTelligenceLocation.IsTopNode)
            {
                var messageKey = this.ViewModel.SelectedIntegrationName + ".Selected.Location.Not.Mappable";
                helpMessage = resourceManager.GetStringSafe(messageKey);
            }
            else if (locationUiMappingModel.IsNotMappable || (locationUiMappingModel.IsTopNode && !locationUiMappingModel.IsMapped))
            {
                helpMessage = resourceManager.GetStringSafe("Integration.Location.Cannot.Be.Mapped");
            }
            else if (this.ViewModel.SelectedTelligenceLocation != null)
            {
                var telligenceLocationName = this.ViewModel.SelectedTelligenceLocation.Name;
                // This message is assembled in English from the two names rather than read from
                // resources.
                helpMessage = "Click to map " + telligenceLocationName + " to " + locationUiMappingModel.Name + ".";
            }
            else
            {
                var messageKey = this.ViewModel.SelectedIntegrationName + ".Select.Location.To.Map";
                helpMessage = resourceManager.GetStringSafe(messageKey);
            }

            // ReSharper disable once LoopCanBeConvertedToQuery
            for (int i = 0; i < this.LocationMapsDataGrid.Items.Count; i++)
            {
                var row = (DataGridRow)this.LocationMapsDataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (Equals(row, e.OriginalSource))
                {
                    // The help block sits inside the second column's cell content under the name
                    // MappingHelpTextBlock.
                    var dataGridCellsPresenter = this.LocationMapsDataGrid.Columns[1].GetCellContent(row);
                    this.rowMappingHelpTextBlock = this.FindChild<TextBlock>(dataGridCellsPresenter, "MappingHelpTextBlock");

                    this.rowMappingHelpTextBlock.Text = helpMessage;
                    this.rowMappingHelpTextBlock.Visibility = Visibility.Visible;


                }
            }
        }

        #endregion

        /// <summary>
        /// Checks all direct children for a T with the given name first, then searches each child's
        /// subtree in order, so a match one level down wins over a deeper one. Children that are
        /// not FrameworkElement are stored as null and skipped. The method returns null when
        /// nothing matches.
        /// </summary>
        private T FindChild<T>(FrameworkElement element, string name) where T : FrameworkElement
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(element);

            FrameworkElement[] children = new FrameworkElement[childrenCount];
            for (int i = 0; i < childrenCount; i++)
            {
                FrameworkElement child = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
                children[i] = child;
                if (child is T && child.Name.Equals(name))
                {
                    return (T)child;
                }
            }

            for (int i = 0; i < childrenCount; i++)
            {
                if (children[i] != null)
                {
                    var found = this.FindChild<T>(children[i], name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return default;
        }

        /// <summary>
        /// Returns the row's item only when the sender's DataContext is a LocationTreeItem that
        /// wraps an unmapped LocationUiMappingModel. Every other case returns null, which callers
        /// treat as "ignore this row".
        /// </summary>
        private LocationUiMappingModel GetRowItem(object sender)
        {
            if (!(((FrameworkElement)sender).DataContext is Controls.Telligence.LocationTreeItem locationTreeItem))
            {
                return null;
            }

            if (!(locationTreeItem.Item is LocationUiMappingModel locationUiMappingModel) || locationUiMappingModel.IsMapped)
            {
                return null;
            }

            return locationUiMappingModel;
        }

        /// <summary>
        /// The first pass matches direct items by reference, and only those with a generated
        /// container can match. The second pass expands each container that has children and
        /// recurses, so the branch holding the target is left expanded. Other branches searched
        /// along the way are also left expanded. Items without a generated container are neither
        /// matched nor searched.
        /// </summary>
        private bool SelectTreeViewItem(ItemsControl treeViewControl, object itemToSelect)
        {
            foreach (var item in treeViewControl.Items)
            {
                var container = treeViewControl.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (item == itemToSelect && container != null)
                {
                    container.IsSelected = true;
                    container.BringIntoView();
                    container.Focus();
                    return true;
                }
            }
            // if the item is not a child (top-level), search through all childrens and their childrens.
            foreach (var item in treeViewControl.Items)
            {
                var container = treeViewControl.ItemContainerGenerator.ContainerFromItem(item) as TreeViewItem;

                if (container != null && container.Items.Count > 0)
                {
                    container.IsExpanded = true;
                    if (SelectTreeViewItem(container, itemToSelect))
                    {
                        return true;
                    }
                }
            }
            // No item in this level or below matched. The skip handler ignores this result, so the
            // current selection simply stays.
            return false;
        }
    }
}
