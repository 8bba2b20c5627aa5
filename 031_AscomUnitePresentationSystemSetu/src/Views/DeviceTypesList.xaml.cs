using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Repositories;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    ///     Interaction logic for DeviceTypesList.xaml
    /// </summary>
    [ViewExport(RegionName = "DeviceTypesListRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DeviceTypesList
    {
        #region Fields

        /// <summary>
        /// Position in window coordinates where the left button went down, used for the drag
        /// threshold.
        /// </summary>
        private Point startPoint;
        #endregion

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the DeviceTypesList class.
        /// </summary>
        public DeviceTypesList()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the DataContext for the view.
        /// </summary>
        [Import]
        public DeviceTypesListViewModel ViewModel
        {
            get => DataContext as DeviceTypesListViewModel;

            set => DataContext = value;
        }
        #endregion

        #region EventHandlers

        /// <summary> Finds the top most component of type T (ex ListBoxItem) in the control 
        ///    component is part of
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                // A Run is a content element, not a Visual, so the visual tree cannot be walked up
                // from it; null is returned and no drag starts.
                if (current is Run)
                {
                    return null;
                }

                if (current is T)
                {
                    return (T)current;
                }

                // GetParent throws for an object that is not a Visual or Visual3D; the walk then
                // stops and returns null.
                try
                {
                    current = VisualTreeHelper.GetParent(current);
                }
                catch
                {
                    break;
                }
            } while (current != null);
            return null;
        }

        /// <summary>
        ///     Handle preview mouse button event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ListBoxExtendedPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetPosition(null) is relative to the window, matching the coordinates measured in
            // the mouse-move handler.
            startPoint = e.GetPosition(null);
        }

        /// <summary>
        ///     Handle preview mouse move event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ListBoxExtendedPreviewMouseMove(object sender, MouseEventArgs e)
        {
            var currentPoint = e.GetPosition(null);
            // Example: press at (10,10), move to (14,10): diff X = -4, and |-4| goes beyond the
            // usual system minimum of 4 only once the move is larger.
            var diff = startPoint - currentPoint;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only initiate drag-drop behaviour if pointer has traveled a minimum distance
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Make sure to have an deviceTypeListItem
                    var deviceTypeList = sender as ListBox;
                    // OriginalSource is the element actually under the pointer, often a text or
                    // border inside the item, hence the upward walk.
                    var deviceTypeListItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                    if (deviceTypeListItem != null)
                    {
                        // ItemFromContainer gives the item bound to the row; the hard cast throws
                        // if the list holds anything other than DeviceTypeModel.
                        var item = (DeviceTypeModel)deviceTypeList?.ItemContainerGenerator.ItemFromContainer(deviceTypeListItem);
                        if (item != null)
                        {
                            // Initiate the drag-and-drop operation.
                            var data = new DataObject("DeviceType", item);
                            // DoDragDrop blocks until the drop ends; the "DeviceType" format key
                            // must match what the drop target asks for.
                            DragDrop.DoDragDrop(deviceTypeListItem, data, DragDropEffects.Move);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     Scroll the scrollviewer in visable direction.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel is handled at the outer ScrollViewer so the inner list does not take the
            // scroll.
            var scrollViewer = (ScrollViewer)sender;
            // Delta is positive when the wheel rolls away from the user, so subtracting it scrolls
            // up; one notch (120) moves 120 units.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
        #endregion
    }
}
