using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for SourceTopologyImport.xaml</summary>
    [ViewExport("SourceTopologyImport")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SourceTopologyImport
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SourceTopologyImport" /> class.
        /// </summary>
        public SourceTopologyImport()
        {
            InitializeComponent();
            // Both handlers are attached in code, once per instance; the shared creation policy
            // means they are attached only once per container.
            TreeViewControl.SelectedItemChanged += TreeViewControlSelectedItemChanged;
            // Selecting on the tree and clearing on mouse-up work as a pair: each click selects,
            // reports the item, then deselects.
            TreeViewControl.PreviewMouseLeftButtonUp += TreeItemPreviewMouseLeftButtonUp;
        }

        /// <summary>
        /// Obtains and sets the view model.
        /// </summary>
        [Import]
        public SourceTopologyImportViewModel ViewModel
        {
            get => DataContext as SourceTopologyImportViewModel;
            set => DataContext = value;
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonUp event of the TreeItem control on a non-WPFTreeView.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private static void TreeItemPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var treeView = sender as TreeView;
            if (treeView == null) { return; }

            // Clearing the selection after every click lets the same item be clicked again and
            // raise SelectedItemChanged a second time.
            var treeViewItem = treeView.GetSelectedTreeViewItem();

            if (treeViewItem != null && treeViewItem.IsSelected)
            {
                treeViewItem.IsSelected = false;
            }
        }

        /// <summary>
        /// Sets the active view model depending on the selected tree item type.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedPropertyChangedEventArgs{Object}"/> instance containing the event data.</param>
        private void TreeViewControlSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var selectedItem = e.NewValue;
            // A null new value arrives when the mouse-up handler clears the selection; it is
            // ignored so the view model keeps the last chosen item.
            if (selectedItem == null) { return; }

            // Locations and organizations go to separate view model properties; items of any other
            // type change nothing.
            if (selectedItem is SourceLocationUiModel)
            {
                ViewModel.SelectedSourceLocation = (SourceLocationUiModel)selectedItem;
            }
            else if (selectedItem is SourceOrganizationUiModel)
            {
                ViewModel.SelectedSourceOrganization = (SourceOrganizationUiModel)selectedItem;
            }
        }

        /// <summary>Handles the PreviewMouseWheel event of the ScrollViewer control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseWheelEventArgs" /> instance containing the event data.</param>
        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The cast assumes this handler is attached only to a ScrollViewer.
            var currentScrollViewer = (ScrollViewer)sender;
            // Delta is positive when the wheel turns up, so subtracting it scrolls up; one notch
            // of 120 moves the offset by 120 units.
            currentScrollViewer.ScrollToVerticalOffset(currentScrollViewer.VerticalOffset - e.Delta);
            // Marking the preview handled suppresses the bubbling MouseWheel, so nested controls
            // do not scroll a second time.
            e.Handled = true;
        }
    }
}
