/*
 * Code-behind for the view that maps Telligence events to Unite mapping rows. The constructor
 * makes its own view model the DataContext and gives both search boxes a localized dark gray
 * placeholder; the focus handlers clear it on focus and restore it when the box is left empty.
 * Click and selection handlers forward to the view model's commands. Hovering a mapping row finds
 * a named TextBlock in that row through a recursive visual-tree search and shows a hint in it. The
 * rowMappingHelpTextBlock field remembers that block, so leaving the row or clicking to map can
 * hide the hint again.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation.Facades.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views.Telligence
{
    public partial class TelligenceEventMapping
    {
        /// <summary>
        /// Reads the LocalizationResource strings embedded in this assembly. Every displayed text
        /// and every placeholder comparison goes through GetStringSafe on this instance.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource",
            System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Hint block of the last hovered mapping row. It is null until a hover finds one, and is
        /// then reused by the row-leave and map-click handlers to hide the hint.
        /// </summary>
        private TextBlock rowMappingHelpTextBlock;

        public TelligenceEventMapping()
        {
            InitializeComponent();
            // If MEF later sets ViewModel, that instance replaces this one, because the setter
            // writes DataContext.
            DataContext = new TelligenceEventMappingViewModel();

            SearchTelligenceEvents.GotFocus += SearchExternalEvents_OnGotFocus;
            SearchTelligenceEvents.LostFocus += SearchExternalEvents_OnLostFocus;
            // The focus handlers compare the box text against this same resource string to tell
            // the placeholder apart from typed text.
            SearchTelligenceEvents.Text = resourceManager.GetStringSafe("Integrations.Search");
            SearchTelligenceEvents.Foreground = new SolidColorBrush(Colors.DarkGray);

            SearchUniteEvents.GotFocus += SearchUniteEvents_OnGotFocus;
            SearchUniteEvents.LostFocus += SearchUniteEvents_OnLostFocus;
            SearchUniteEvents.Text = resourceManager.GetStringSafe("Integrations.Search");
            SearchUniteEvents.Foreground = new SolidColorBrush(Colors.DarkGray);
        }

        /// <summary>
        /// Returns null when DataContext is not this view model type. Most handlers below
        /// pattern-match on DataContext instead; the hover handler uses this property directly.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        public TelligenceEventMappingViewModel ViewModel
        {
            get => DataContext as TelligenceEventMappingViewModel;
            set => DataContext = value;
        }

        #region Click event Handlers

        private void ImgDeleteCross_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is TelligenceEventMappingViewModel viewModel)
            {
                // The command runs only when it exists and CanExecute is true; otherwise the click
                // does nothing.
                if (viewModel.DeleteEventCommand != null &&
                    viewModel.DeleteEventCommand.CanExecute())
                {
                    viewModel.DeleteEventCommand.Execute();
                }
            }
        }

        private void TxtMappedTo_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is TelligenceEventMappingViewModel viewModel)
            {
                // The hover hint is hidden before the mapping command runs.
                if (rowMappingHelpTextBlock != null)
                {
                    rowMappingHelpTextBlock.Visibility = Visibility.Hidden;
                }

                if (viewModel.AddEventMapCommand != null &&
                    viewModel.AddEventMapCommand.CanExecute())
                {
                    viewModel.AddEventMapCommand.Execute();
                }
            }
        }

        private void BtnSkip_OnClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is TelligenceEventMappingViewModel viewModel)
            {
                if (viewModel.SkipEventCommand != null)
                {
                    // Selecting the next item and scrolling happen whenever the command exists,
                    // even when CanExecute is false.
                    if (viewModel.SkipEventCommand.CanExecute())
                    {
                        viewModel.SkipEventCommand.Execute();
                    }
                    viewModel.SelectNextItemInListAfterSkip(viewModel.SelectedTelligenceEvent);
                    // Brings the newly selected event into view, with column 0 as the horizontal
                    // target. This requires the grid to have at least one column.
                    TelligenceEventsDataGrid.ScrollIntoView(TelligenceEventsDataGrid.SelectedItem,
                        TelligenceEventsDataGrid.Columns[0]);
                }
            }
        }

        private void QuickMapCombobox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            // A null SelectedItem, as when the selection is cleared, is ignored, so clearing the
            // combo box does not rerun quick map.
            if (comboBox != null && comboBox.SelectedItem != null)
            {
                if (DataContext is TelligenceEventMappingViewModel viewModel)
                {
                    // The cast expects the combo items to be OrganizationGuiModel. The
                    // organization is stored first, and RunQuickMapCommand then runs without a
                    // CanExecute check.
                    viewModel.SelectedQuickMapOrganization =
                        (OrganizationGuiModel)comboBox.SelectedItem;

                    viewModel.RunQuickMapCommand?.Execute();
                }
            }
        }
        #endregion

        #region Searchbox Handlers

        private void SearchExternalEvents_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Only the placeholder is cleared; it comes from resources, so a translated
            // placeholder is cleared on focus as well.
            if (SearchTelligenceEvents.Text == resourceManager.GetStringSafe("Integrations.Search"))
            {
                SearchTelligenceEvents.Text = string.Empty;
            }
            // Black text and size 12 are applied on every focus, whether or not the placeholder
            // was there.
            SearchTelligenceEvents.Foreground = new SolidColorBrush(Colors.Black);
            SearchTelligenceEvents.FontSize = 12;
        }

        private void SearchExternalEvents_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Null or empty text brings the placeholder back, but whitespace-only text stays. The
            // font size is not reset, so it stays 12 after the first focus.
            if (string.IsNullOrEmpty(SearchTelligenceEvents.Text))
            {
                SearchTelligenceEvents.Text = resourceManager.GetStringSafe("Integrations.Search");
                SearchTelligenceEvents.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
        }

        private void SearchUniteEvents_OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Same placeholder behaviour as the Telligence search box, here for the Unite events
            // search.
            if (SearchUniteEvents.Text == resourceManager.GetStringSafe("Integrations.Search"))
            {
                SearchUniteEvents.Text = string.Empty;
            }
            SearchUniteEvents.Foreground = new SolidColorBrush(Colors.Black);
            SearchUniteEvents.FontSize = 12;
        }

        private void SearchUniteEvents_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(SearchUniteEvents.Text))
            {
                SearchUniteEvents.Text = resourceManager.GetStringSafe("Integrations.Search");
                SearchUniteEvents.Foreground = new SolidColorBrush(Colors.DarkGray);
            }
        }
        #endregion

        #region Loaded events for text in textblock

        private void TxtUniteEvents_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The header text is filled from resources when the text block loads.
            if (sender is TextBlock txtBlock)
            {
                txtBlock.Text = resourceManager.GetStringSafe("Integrations.Unite.Events");
            }
        }

        private void TxtMappedTo_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBlock txtBlock)
            {
                txtBlock.Text = resourceManager.GetStringSafe("Integrations.Mapped.To");
            }
        }
        #endregion

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is Grid grid)
            {
                // RowDefinitions[1] requires at least two rows. For example, a row 430 high gives
                // both grids a height of 400; at 30 or less, the grids keep their previous
                // heights.
                var rowHeight = grid.RowDefinitions[1].ActualHeight;
                if (rowHeight > 30)
                {
                    TelligenceEventsDataGrid.Height = rowHeight - 30;
                    UniteTelligenceMaps.Height = rowHeight - 30;
                }
            }
        }

        private void UniteTelligenceMaps_OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Hover handlers are attached when a row loads and detached when it unloads, so a row
            // that loads again does not carry them twice.
            var row = e.Row;
            if (row != null)
            {
                row.MouseEnter += UniteTelligenceMaps_OnMouseEnter;
                row.MouseLeave += RowMouseLeave;
            }
        }

        private void UniteTelligenceMaps_OnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            var row = e.Row;
            if (row != null)
            {
                row.MouseEnter -= UniteTelligenceMaps_OnMouseEnter;
                row.MouseLeave -= RowMouseLeave;
            }
        }

        private void RowMouseLeave(object sender, MouseEventArgs e)
        {
            // Hides only the remembered hint block; rows never hovered have no block stored.
            if (rowMappingHelpTextBlock != null)
            {
                rowMappingHelpTextBlock.Visibility = Visibility.Hidden;
            }
        }

        private void UniteTelligenceMaps_OnMouseEnter(object sender, MouseEventArgs e)
        {
            //Setup text on hover of map node over row
            var targetMapping = (sender as FrameworkElement)?.DataContext as TelligenceDeptMappingModel;
            // Rows not bound to a TelligenceDeptMappingModel, and rows that already have a
            // RemoteId, get no new hint, and the previous hint is left as it is.
            if (targetMapping == null)
            {
                return;
            }

            if(!string.IsNullOrEmpty(targetMapping.RemoteId))
            {
                return;
            }
            
            string mapText;
            // If the row disallows mapping, it gets the cannot-be-mapped text. With an event
            // selected, the text names the event and the group, for example "Click to map Door
            // Open to Ward A.". Otherwise the resource key comes from the integration name, so
            // "Telligence" gives "Telligence.Select.Event.To.Map".
            if (!targetMapping.AllowMapping)
            {
                mapText = resourceManager.GetStringSafe("Integration.Event.Cannot.Be.Mapped");
            }
            else if (ViewModel.SelectedTelligenceEvent != null)
            {
                var mapToGroup = targetMapping.Group;
                var mapFrom = ViewModel.SelectedTelligenceEvent.RemoteName;
                mapText = $"Click to map {mapFrom} to {mapToGroup}.";
            }
            else
            {
                var keyString = $"{ViewModel.SelectedIntegrationName}.Select.Event.To.Map";
                mapText = resourceManager.GetStringSafe(keyString);
            }

            for (var i = 0; i < UniteTelligenceMaps.Items.Count; i++)
            {
                // Scans every item for the row container that raised the event. ContainerFromIndex
                // returns null for rows that are not generated, and null never matches the source.
                var row = (DataGridRow)UniteTelligenceMaps.ItemContainerGenerator.ContainerFromIndex(i);
                if (Equals(row, e.OriginalSource))
                {
                    // The hint sits in the cell content of column 1 and is looked up by the name
                    // MappingHelpTextBlock.
                    var c = UniteTelligenceMaps.Columns[1].GetCellContent(row);
                    rowMappingHelpTextBlock = FindChild<TextBlock>(c, "MappingHelpTextBlock");
                    rowMappingHelpTextBlock.Text = mapText;
                    rowMappingHelpTextBlock.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Find specific child recursively
        /// </summary>
        /// <param name="element">Parent element</param>
        /// <param name="name">Name of the child.</param>
        T FindChild<T>(FrameworkElement element, string name) where T : FrameworkElement
        {
            // A matching direct child is returned before any deeper search. After that, each child
            // is searched depth-first and the first hit wins. Children that are not
            // FrameworkElement are stored as null, so their subtrees are skipped.
            var count = VisualTreeHelper.GetChildrenCount(element);
            var children = new FrameworkElement[count];

            // Get the children of the current element
            for (var i = 0; i < count; i++)
            {
                var testChild = VisualTreeHelper.GetChild(element, i) as FrameworkElement;
                children[i] = testChild;

                // If the child is the one we're looking for, then return it
                if (testChild is T && testChild.Name.Equals(name))
                {
                    return (T)(object)testChild;
                }
            }

            // If we didn't find the child yet, then search them inside their children
            for (var i = 0; i < count; i++)
            {
                if (children[i] != null)
                {
                    var child = FindChild<T>(children[i], name);
                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            // Also returned when the element has no children at all.
            return null;
        }

        private void QuickMapCombobox_OnDropDownClosed(object sender, EventArgs e)
        {
            if (sender is System.Windows.Controls.ComboBox combobox)
            {
                // After the drop-down closes, the box shows the Integrations.ApplyFrom resource
                // text instead of the chosen organization.
                combobox.Text = resourceManager.GetStringSafe("Integrations.ApplyFrom");
            }
        }

        private void TelligenceEventsDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is DataGrid dataGrid)
            {
                // SelectedIndex is set to the position of SelectedItem in Items; a null
                // SelectedItem gives -1.
                dataGrid.SelectedIndex = dataGrid.Items.IndexOf(dataGrid.SelectedItem);
            }
        }
    }
}
