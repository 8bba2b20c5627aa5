/*
 * Turns mouse and drag-and-drop events on the grids of an alarm chain into changes on the
 * AssignmentModel each grid is bound to. Hovering a dropzone sets the control-wide IsClickable
 * flag and the grid background. A click while clickable toggles that level's multi-assign
 * selection through AssignmentTarget. The header and popup hover handlers share CloseOnMouseLeave
 * so the add popup stays open while the pointer is in it. Drops of a WorkShiftAssignmentGuiModel
 * or TeamGuiModel under the "item" format go to DoAssignStaff.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Ascom.Unite.CriticalAlarm.Presentation.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// An alarm chain user control
    /// </summary>
    public partial class AlarmChainUserControl
    {
        /// <summary>
        /// Identifies the <see cref="IsClickableProperty"/>
        /// </summary>
        public static readonly DependencyProperty IsClickableProperty =
            DependencyProperty.Register("IsClickable", typeof(bool), typeof(AlarmChainUserControl), new PropertyMetadata(true));

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmChainUserControl"/> class.
        /// </summary>
        public AlarmChainUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets the clickability of list items
        /// </summary>
        public bool IsClickable
        {
            get { return (bool)this.GetValue(IsClickableProperty); }
            set { this.SetValue(IsClickableProperty, value); }
        }

        private void DropzoneMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                // The enter and leave handlers each set a fixed background brush, so the highlight
                // lasts only while the pointer is over the grid.
                grid.Background = new SolidColorBrush(Color.FromArgb(255, 81, 132, 143));
            }

            this.IsClickable = true;
        }

        private void DropzoneMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                grid.Background = new SolidColorBrush(Color.FromArgb(255, 238, 243, 244));
            }

            // Leaving any dropzone makes every dropzone in this control unclickable until one is
            // entered again.
            this.IsClickable = false;
        }

        private void DropzoneClick(object sender, MouseButtonEventArgs e)
        {
            if (this.IsClickable)
            {
                if (sender is Grid grid)
                {
                    if (grid.DataContext is AssignmentModel viewModel && viewModel.AssignmentTarget != null)
                    {
                        // Passes the negation of the current flag, so each click flips the level's
                        // multi-assign selection.
                        viewModel.AssignmentTarget.SelectLevelForMultiAssign(viewModel.Level, !viewModel.IsSelectedForMultiAssign, true);
                    }
                }
            }
        }

        private void DropZoneMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Marks mouse-up as handled so it does not bubble on to parent elements.
            e.Handled = true;
        }

        private void HeaderMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel viewModel)
                {
                    viewModel.IsMouseOver = true;
                }
            }
        }

        private void HeaderMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel viewModel)
                {
                    // While the pointer is inside the add popup, PopupMouseEnter has set
                    // CloseOnMouseLeave to false. Leaving the header then keeps IsMouseOver set
                    // and the header hovered.
                    if (viewModel.CloseOnMouseLeave)
                    {
                        viewModel.IsMouseOver = false;
                    }
                }
            }
        }

        private void PopupMouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel viewModel)
                {
                    viewModel.ShowAddPopup = true;
                    viewModel.CloseOnMouseLeave = false;
                }
            }
        }

        private void PopupMouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel viewModel)
                {
                    viewModel.ShowAddPopup = false;
                    // Restores normal behaviour, so the next header leave clears IsMouseOver
                    // again.
                    viewModel.CloseOnMouseLeave = true;
                }
            }
        }

        private void Room_OnDragEnter(object sender, DragEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel assignmentModel)
                {
                    assignmentModel.IsDragging = true;
                }
            }
        }

        private void Room_OnDragLeave(object sender, DragEventArgs e)
        {
            if (sender is Grid grid)
            {
                if (grid.DataContext is AssignmentModel assignmentModel)
                {
                    assignmentModel.IsDragging = false;
                }
            }
        }

        private void Room_OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("item"))
            {
                var data = e.Data.GetData("item");
                // Payloads of any other type under "item" are ignored.
                if (data is WorkShiftAssignmentGuiModel || data is TeamGuiModel)
                {
                    if (((FrameworkElement)sender).DataContext is AssignmentModel viewModel)
                    {
                        viewModel.DoAssignStaff.Execute(data);
                    }
                }
            }
        }

        private void Room_OnDragOver(object sender, DragEventArgs e)
        {
            // Marked handled first. Effects keep what the drag source offered unless the check
            // below refuses the drop.
            e.Handled = true;
            if (e.Data.GetDataPresent("item"))
            {
                var data = e.Data.GetData("item");
                if (data is WorkShiftAssignmentGuiModel selectedTreeViewItem)
                {
                    // Refuses a shift assignment that StaffAssigned already contains, so the same
                    // one is not dropped twice. Teams are not checked here.
                    if (((AssignmentModel)((Grid)sender).DataContext).StaffAssigned.Contains(selectedTreeViewItem))
                    {
                        e.Effects = DragDropEffects.None;
                    }
                }
            }
        }
    }
}
