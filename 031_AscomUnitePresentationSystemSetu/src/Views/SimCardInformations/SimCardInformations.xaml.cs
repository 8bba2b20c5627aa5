/*
 * Code-behind for the SIM card list, exported into the device content region as one shared
 * instance whose DataContext is the imported SimCardsViewModel. Pressing Return in the text box
 * first moves focus to the identifier box through the add button handler. It then runs
 * AddSimCardInformationCommand, but only if the command can execute. The delete handler moves
 * focus to the data grid.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.LoggingHelper;
using Ascom.Unite.Presentation.Properties;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.SimCardInformations;

namespace Ascom.Unite.Presentation.SystemSetup.Views.SimCardInformations
{
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    [ViewExport(RegionName = "DeviceContentRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SimCardInformations : UserControl
    {
        public SimCardInformations()
        {
            this.InitializeComponent();
        }

        [Import]
        public SimCardsViewModel ViewModel
        {
            get => this.DataContext as SimCardsViewModel;
            set => this.DataContext = value;
        }

        private void ButtonEditClick(object sender, RoutedEventArgs e)
        {
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Focus is set before the command runs, and only while CanExecute is true, so the
                // identifier box is focused only when adding is possible.
                this.ButtonAdd_Click(null, null);
                if (this.ViewModel.AddSimCardInformationCommand.CanExecute())
                {
                    this.ViewModel.AddSimCardInformationCommand.Execute();
                }
            }
        }

        private void ButtonAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this.ViewModel.AddSimCardInformationCommand.CanExecute())
            {
                this.textboxIdentifier.Focus();
            }
        }

        private void ButtonDelete_Click(object sender, RoutedEventArgs e)
        {
            this.simCardInformationsDataGrid.Focus();
        }
    }
}
