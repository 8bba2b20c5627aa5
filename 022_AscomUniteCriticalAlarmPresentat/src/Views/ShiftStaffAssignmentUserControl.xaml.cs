/*
 * Code-behind for the shift staff list. It swaps the list's item template between small and large
 * staff cards. It starts drag-and-drop of an item's data when the mouse moves over a
 * MouseEventContentControl with the left button held. It also scrolls its scroll viewer directly
 * by the wheel delta.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Common.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Common.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// Interaction logic for ShiftStaffAssignmentUserControl.xaml.
    /// </summary>
    public partial class ShiftStaffAssignmentUserControl
    {
        public ShiftStaffAssignmentUserControl()
        {
            InitializeComponent();
        }

        public void SetSmallStaffTemplate()
        {
            this.StaffListBox.ItemTemplate = (DataTemplate)this.Resources["staffTemplateSmall"];
        }

        public void SetLargeStaffTemplate()
        {
            this.StaffListBox.ItemTemplate = (DataTemplate)this.Resources["staffTemplate"];
        }

        private void UIElement_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Only a MouseEventContentControl sender can start a drag.
            if (!(sender is MouseEventContentControl))
            {
                return;
            }

            var senderElement = sender as MouseEventContentControl;
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
             // It is not allowed to drag and drop WorkShiftAssignment if it is disabled
            if ((DataContext as WorkShiftViewModelBase)?.UserCanOnlyHandleItself != false)
            {
                // This check runs unless UserCanOnlyHandleItself is exactly false; a DataContext
                // that is not a WorkShiftViewModelBase yields null and counts as restricted. In
                // that case only an enabled WorkShiftAssignmentGuiModel may be dragged.
                var assignment = senderElement.DataContext as WorkShiftAssignmentGuiModel;
                if (assignment == null || !assignment.IsEnabled)
                {
                    return;
                }
            }
            // The payload is stored under the format name "item", and DoDragDrop blocks until the
            // drop completes.
            DragDrop.DoDragDrop(senderElement, new DataObject("item", ((MouseEventContentControl)sender).DataContext), DragDropEffects.All);
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // Example: one wheel notch up gives a Delta of 120 and moves the offset up by 120
            // units. Marking the event handled stops the default scroll and keeps the wheel event
            // from reaching outer scrollers.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
