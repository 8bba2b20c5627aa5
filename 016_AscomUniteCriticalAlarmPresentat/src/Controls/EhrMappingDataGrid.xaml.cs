/*
 * Code-behind for an EHR mapping grid that turns a drop on a mapping cell into the view model's
 * add-mapping command, and keeps the Save command's enabled state current as text is edited.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public partial class EhrMappingDataGrid
    {
        public EhrMappingDataGrid()
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                DataContext = new EhrElementModel();
            }

            InitializeComponent();
        }

        /// <summary>
        /// The sender is a Border whose DataContext is the mapping row, and that mapping is passed
        /// to AddMappingCommand; marking the event handled stops outer drop handlers from also
        /// acting on it.
        /// </summary>
        private void DragDropTarget_OnDrop(object sender, DragEventArgs e)
        {
            var viewModel = (EhrElementViewModel)DataContext;

            var ehrMapping = (EhrMappingModel)((Border)sender).DataContext;

            viewModel.AddMappingCommand.Execute(ehrMapping);

            e.Handled = true;
        }

        private void DragDropTarget_OnDragOver(object sender, DragEventArgs e)
        {
            // Reporting Copy lets the drop be accepted over this target.
            e.Effects = DragDropEffects.Copy;
        }

        private void DragDropTarget_OnItemDragStarting(object sender, System.Windows.Forms.ItemDragEventArgs e)
        {

        }

        private void UIElement_OnDragEnter(object sender, DragEventArgs e)
        {

        }

        /// <summary>
        /// Raising CanExecuteChanged makes controls bound to SaveCommand check again whether saving
        /// is allowed after each edit.
        /// </summary>
        private void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var viewModel = (EhrElementViewModel)DataContext;

            viewModel.SaveCommand.RaiseCanExecuteChanged();
        }
    }
}
