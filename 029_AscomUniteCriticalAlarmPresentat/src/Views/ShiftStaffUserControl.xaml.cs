/*
 * Code-behind for the shift staff view, which turns clicks and drag-and-drop into changes on the
 * shift's work-shift assignments through the ManageStaffViewModel in DataContext. Dragged data
 * travels under the "item" format. A drop on the assignment list adds a new assignment. A drop on
 * a row's device or user cell edits that row and marks the event handled. Each DragOver handler
 * sets the no-drop effect under conditions matching its Drop handler. Clicking a team grid moves
 * the selected assignments to that team. The list's selection is cleared before each change.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Extensions;
using Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Views
{
    public partial class ShiftStaffUserControl
    {
        public ShiftStaffUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is unset or of another type; every handler below reads it without
        /// a check.
        /// </summary>
        private ManageStaffViewModel ViewModel
        {
            get { return DataContext as ManageStaffViewModel; }
        }

        /// <summary>
        /// Raised by a team element. Its DataContext is taken as the target TeamModel, which is
        /// null for any other type and is still passed to the command.
        /// </summary>
        private void GridMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;

            if (frameworkElement == null)
            {
                return;
            }

            TeamModel team = frameworkElement.DataContext as TeamModel;
            // ToList copies the selection before UnselectAll clears it, so the lazy Where still
            // sees the selected rows. The exact-type test drops any other derived assignment type.
            var workShiftAssignments = this.workShiftAssignmentsListBox.SelectedItems.Cast<WorkShiftAssignmentModel>()
                .ToList().Where(item => item.GetType() == typeof(WorkShiftAssignmentModel) ||
                                        item.GetType() == typeof(DeviceOnlyWorkShiftAssignmentModel) ||
                                        item.GetType() == typeof(SharedExtensionWorkShiftAssignmentModel));
            this.workShiftAssignmentsListBox.UnselectAll();
            var parameter = new Tuple<IEnumerable<WorkShiftAssignmentModel>, TeamModel>(workShiftAssignments, team);

            // CanExecute gates the move, so a refused parameter changes nothing.
            if (this.ViewModel.UpdateWorkShiftAssignmentTeamCommand.CanExecute(parameter))
            {
                this.ViewModel.UpdateWorkShiftAssignmentTeamCommand.Execute(parameter);
            }
        }

        //define the MouseEnter handler
        void BorderControl_OnMouseEnter(object sender, MouseEventArgs e)
        {
        }

        //define the MouseLeave handler
        void BorderControl_OnMouseLeave(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Reached for drops on the list outside a row. The "item" payload, whatever its type, goes
        /// unchanged to AddWorkShiftAssignmentCommand.
        /// </summary>
        private void UIElement_OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("item"))
            {
                this.workShiftAssignmentsListBox.UnselectAll();
                var item = e.Data.GetData("item");
                this.ViewModel.AddWorkShiftAssignmentCommand.Execute(item);
            }
        }

        private void UIElement_OnDragOver(object sender, DragEventArgs e)
        {
            // Handled with the effect left as is keeps the drag's own allowed effects, unless a
            // check below refuses the drop.
            e.Handled = true;

            if (e.Data.GetDataPresent("item"))
            {
                var item = e.Data.GetData("item") as UserGuiModel;

                if (item != null)
                {
                    // A user with no device who may not use a shared device cannot form an
                    // assignment, so the drop is refused.
                    if (item.DeviceAddress == null && !item.MayUseSharedDevice)
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
        }

        private void Device_OnDrop(object sender, DragEventArgs e)
        {
            // A drop on a row changes that row; handled here, it does not also reach the list's
            // UIElement_OnDrop, which would add the dropped item as a new assignment.
            e.Handled = true;
            this.workShiftAssignmentsListBox.UnselectAll();

            if (!e.Data.GetDataPresent("item"))
            {
                return;
            }

            var item = e.Data.GetData("item");
            var device = item as DeviceAddressGuiModel;

            // A dragged device fills a device-only row with both the device and its user. On a
            // standard row, only the device is replaced.
            if (device != null)
            {
                var deviceModel = DeviceAddressGuiConverter.Convert(device);
                var frameworkElement = (FrameworkElement)sender;
                var deviceOnlyAssignment = frameworkElement.DataContext as DeviceOnlyWorkShiftAssignmentModel;

                if (deviceOnlyAssignment != null)
                {
                    deviceOnlyAssignment.User = deviceModel.User;
                    deviceOnlyAssignment.DeviceAddress = deviceModel;
                    this.ViewModel.DoChangeWorkShiftAssignmentUserDevice(deviceOnlyAssignment);
                }

                var standardAssignment = frameworkElement.DataContext as WorkShiftAssignmentModel;

                if (standardAssignment != null)
                {
                    standardAssignment.DeviceAddress = deviceModel;
                    this.ViewModel.DoChangeWorkShiftAssignmentUserDevice(standardAssignment);
                }
            }
            else if (item is UserGuiModel)
            {
                // user droped on device
                var deviceOnlyAssignment = ((FrameworkElement)sender).DataContext as DeviceOnlyWorkShiftAssignmentModel;

                if (deviceOnlyAssignment != null)
                {
                    // When device-less assignments are allowed, the user on a functional device is
                    // left unchanged. Otherwise the dropped user replaces it.
                    if (!WorkShiftFix.AllowDeviceLessAssignments ||
                        deviceOnlyAssignment.DeviceAddress.Kind != DeviceAddressKindModel.Functional)
                    {
                        deviceOnlyAssignment.User = UserGuiConverter.Convert((UserGuiModel)item);
                        this.ViewModel.DoChangeWorkShiftAssignmentUserDevice(deviceOnlyAssignment);
                    }
                }
            }
        }

        private void Device_OnDragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            if (e.Data.GetDataPresent("item"))
            {
                var item = e.Data.GetData("item");
                if (item is UserGuiModel)
                {
                    // The check matches the one in Device_OnDrop, so the cursor shows no-drop
                    // exactly when that drop would be ignored.
                    var shiftAssignment = ((FrameworkElement)sender).DataContext as DeviceOnlyWorkShiftAssignmentModel;

                    if (shiftAssignment != null)
                    {
                        if (WorkShiftFix.AllowDeviceLessAssignments &&
                            shiftAssignment.DeviceAddress.Kind == DeviceAddressKindModel.Functional)
                        {
                            e.Effects = DragDropEffects.None;
                        }
                    }
                }
                else if (item is DeviceAddressGuiModel)
                {
                    // A device dragged over a device cell always shows no-drop.
                    e.Effects = DragDropEffects.None;
                }
            }
        }

        private void User_OnDrop(object sender, DragEventArgs e)
        {
            // A drop on a row changes that row; handled here, it does not also reach the list's
            // UIElement_OnDrop, which would add the dropped item as a new assignment.
            e.Handled = true;
            this.workShiftAssignmentsListBox.UnselectAll();

            if (!e.Data.GetDataPresent("item"))
            {
                return;
            }

            var item = e.Data.GetData("item");
            var user = item as UserGuiModel;

            if (user != null)
            {
                var standardAssignment = ((FrameworkElement)sender).DataContext as WorkShiftAssignmentModel;

                if (standardAssignment != null)
                {
                    // On a functional phone assignment only the user changes, and the device
                    // stays. The exception is a functional device while device-less assignments
                    // are allowed, where the drop is ignored.
                    if (standardAssignment.IsFunctionalPhoneAssignment)
                    {
                        if (WorkShiftFix.AllowDeviceLessAssignments && standardAssignment.DeviceAddress.Kind == DeviceAddressKindModel.Functional)
                        {
                            return;
                        }

                        standardAssignment.User = UserGuiConverter.Convert(user);
                    }
                    else if (user.DeviceAddress != null || user.MayUseSharedDevice)
                    {
                        standardAssignment.User = UserGuiConverter.Convert(user);
                        standardAssignment.DeviceAddress = user.DeviceAddress == null ? null : DeviceAddressGuiConverter.Convert(user.DeviceAddress);
                    }

                    this.ViewModel.DoChangeWorkShiftAssignmentUserDevice(standardAssignment);
                }
            }

            var device = item as DeviceAddressGuiModel;

            if (device != null)
            {
                var standardAssignment = ((FrameworkElement)sender).DataContext as WorkShiftAssignmentModel;

                if (standardAssignment != null)
                {
                    // change device address
                    if (standardAssignment.DeviceAddress != null ||
                        !WorkShiftFix.AllowDeviceLessAssignments ||
                        device.DeviceAddressModel.Kind != DeviceAddressKindModel.Functional)
                    {
                        standardAssignment.DeviceAddress = DeviceAddressGuiConverter.Convert(device);
                        this.ViewModel.DoChangeWorkShiftAssignmentUserDevice(standardAssignment);
                    }
                }
            }
        }

        private void User_OnDragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
            if (e.Data.GetDataPresent("item"))
            {
                var item = e.Data.GetData("item");
                if (item is DeviceAddressGuiModel)
                {
                    var shiftAssignment = ((FrameworkElement)sender).DataContext as WorkShiftAssignmentModel;
                    if (shiftAssignment != null)
                    {
                        // The two checks are independent. A row without a device refuses any
                        // device. A row with one refuses a functional device while device-less
                        // assignments are allowed.
                        if (shiftAssignment.DeviceAddress == null)
                        {
                            e.Effects = DragDropEffects.None;
                        }

                        if (shiftAssignment.DeviceAddress != null &&
                            WorkShiftFix.AllowDeviceLessAssignments &&
                            ((DeviceAddressGuiModel)item).DeviceAddressModel.Kind == DeviceAddressKindModel.Functional)
                        {
                            e.Effects = DragDropEffects.None;
                        }
                    }
                }

                var user = item as UserGuiModel;

                if (user != null)
                {
                    var shiftAssignment = ((FrameworkElement)sender).DataContext as WorkShiftAssignmentModel;

                    if (shiftAssignment != null)
                    {
                        if (shiftAssignment.IsFunctionalPhoneAssignment &&
                            WorkShiftFix.AllowDeviceLessAssignments &&
                            shiftAssignment.DeviceAddress.Kind == DeviceAddressKindModel.Functional)
                        {
                            e.Effects = DragDropEffects.None;
                        }

                        // Matches the acceptance rule in User_OnDrop for non-functional rows.
                        if (!shiftAssignment.IsFunctionalPhoneAssignment && user.DeviceAddress == null && !user.MayUseSharedDevice)
                        {
                            e.Effects = DragDropEffects.None;
                        }
                    }
                }
            }
        }

        private void WorkShiftAssignmentsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each newly added item is removed again, so a user limited to themselves cannot
            // select rows for team moves.
            if (this.ViewModel.UserCanOnlyHandleItself)
            {
                foreach (var addedItem in e.AddedItems)
                {
                    this.workShiftAssignmentsListBox.SelectedItems.Remove(addedItem);
                }
            }
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollViewer = (ScrollViewer)sender;
            // The offset moves opposite to Delta. Example: one notch up (Delta 120) lowers the
            // offset by 120. Handled keeps nested scroll viewers from scrolling too.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }
    }
}
