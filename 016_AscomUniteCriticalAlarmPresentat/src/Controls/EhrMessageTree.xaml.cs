/*
 * Message-field tree that passes the selected field to the mapping view model and starts drags
 * from field entries. A selection change sets SelectedMessageField on the view model and on each
 * of its categories. Moving the mouse over a field with the left button held starts a copy-or-move
 * drag that carries this control, and drag feedback sets a cross or a no-entry cursor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class EhrMessageTree 
    {
        public EhrMessageTree()
        {
            InitializeComponent();
        }

        private void MessageFieldView_OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Without a DataContext there is nothing to update; otherwise the DataContext must be
            // an EhrMappingViewModel or the cast throws.
            if (DataContext == null)
            {
                return;
            }

            ((EhrMappingViewModel)DataContext).SelectedMessageField = (MessageFieldModel)e.NewValue;

            if (((EhrMappingViewModel)DataContext).EhrCategories != null)
            {
                ((EhrMappingViewModel)DataContext).EhrCategories.ForEach(c => c.SelectedMessageField = (MessageFieldModel)e.NewValue);
            }
        }

        private void MessageFieldSelectorTreeView_OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            base.OnGiveFeedback(e);

            // Copy and Move both show a cross; any other effect, such as None when the target
            // refuses the drop, shows the no-entry cursor.
            if (e.Effects.HasFlag(DragDropEffects.Copy))
            {
                Mouse.SetCursor(Cursors.Cross);
            }
            else if (e.Effects.HasFlag(DragDropEffects.Move))
            {
                Mouse.SetCursor(Cursors.Cross);
            }
            else
            {
                Mouse.SetCursor(Cursors.No);
            }

            e.Handled = true;
        }

        private void TbMessageField_OnMouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The payload is this control under the format name "Object"; DoDragDrop blocks
                // until the drag ends.
                var dropData = new DataObject();
                dropData.SetData("Object", this);
                DragDrop.DoDragDrop(this, dropData, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }
    }
}
