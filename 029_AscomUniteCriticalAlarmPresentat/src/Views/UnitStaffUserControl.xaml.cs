/*
 * Starts drag-and-drop from a staff entry: while the left button is held over a
 * MouseEventContentControl, its DataContext is sent under the "item" format that the shift view's
 * drop handlers read.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Common.Controls;
using System.Windows;
using System.Windows.Input;

namespace Ascom.Unite.CriticalAlarm.Presentation.ManageStaff.Views
{
    public partial class UnitStaffUserControl
    {
        public UnitStaffUserControl()
        {
            InitializeComponent();
        }

        private void User_OnMouseMove(object sender, MouseEventArgs e)
        {
            if (sender is MouseEventContentControl)
            {
                var frameworkElement = sender as MouseEventContentControl;

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    {
                        DataObject dragData = new DataObject("item", frameworkElement.DataContext);
                        // DoDragDrop runs until the drop ends or is cancelled, and the target
                        // decides the final effect.
                        DragDrop.DoDragDrop(frameworkElement, dragData, DragDropEffects.All);
                    }
                }
            }
        }
    }
}
