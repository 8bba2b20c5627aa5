/*
 * Code-behind for a MEF-exported, shared view that edits organization custom kinds. The imported
 * view model becomes the DataContext, and the handlers read its IsEditing flag and its add and
 * update commands. Pressing Enter in a text box commits either an update or an add, depending on
 * the mode. The buttons only move keyboard focus, and a double-click on the grid switches into
 * edit mode.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    [ViewExport("OrganizationCustomKinds")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class OrganizationCustomKinds
    {
        public OrganizationCustomKinds()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this property on import, and the setter simply replaces the DataContext. The
        /// getter returns null whenever the DataContext is not this view model type.
        /// </summary>
        [Import]
        public OrganizationCustomKindsViewModel ViewModel
        {
            get => DataContext as OrganizationCustomKindsViewModel;
            set => this.DataContext = value;
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var key = e.Key;
            // Only Return is acted on, and only on key up, so typing in the box is unaffected.
            if (key == Key.Return)
            {
                // While editing, Enter runs the update command if it may run and then returns
                // focus to the grid. Otherwise it runs the add command and leaves focus in the
                // name box, so further names can be typed straight away.
                if (ViewModel.IsEditing)
                {
                    if (ViewModel.UpdateOrganizationCustomKindCommand.CanExecute())
                    {
                        ViewModel.UpdateOrganizationCustomKindCommand.Execute();
                        OrganizationCustomKindsDataGrid.Focus();
                    }
                }
                else
                {
                    if (ViewModel.AddOrganizationCustomKindCommand.CanExecute())
                    {
                        ViewModel.AddOrganizationCustomKindCommand.Execute();
                        textboxName.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Focus moves to the name box only when the add command can currently run.
        /// </summary>
        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.AddOrganizationCustomKindCommand.CanExecute())
            {
                textboxName.Focus();
            }
        }

        private void ButtonEdit_Click(object sender, RoutedEventArgs e)
        {
            textboxEditName.Focus();
        }

        private void ButtonUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.UpdateOrganizationCustomKindCommand.CanExecute())
            {
                OrganizationCustomKindsDataGrid.Focus();
            }
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            OrganizationCustomKindsDataGrid.Focus();
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            OrganizationCustomKindsDataGrid.Focus();
        }

        private void OrganizationCustomKindsDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row turns on edit mode, which changes the command that Enter in a
            // text box will run.
            ViewModel.IsEditing = true;
        }
    }
}
