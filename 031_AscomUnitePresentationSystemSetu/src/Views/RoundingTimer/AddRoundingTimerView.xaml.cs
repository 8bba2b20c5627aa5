/*
 * Modal window for adding a rounding timer. The constructor builds a RoundingTimerViewModel from
 * the header, the model, the specified precaution types and the organization id. It also gives the
 * view model a callback that sets DialogResult and then closes the window. The view model
 * therefore decides when the dialog ends and what result the caller of ShowDialog receives.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.RoundingTimer;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.Views.RoundingTimer
{
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    public partial class AddRoundingTimerView : Window
    {
        public AddRoundingTimerView(string header, RoundingTimerNewModel vm, IEnumerable<PatientInformationPrecautionTypeEnumModel> precautionsSpecified, int organizationId)
        {
            InitializeComponent();

            this.DataContext = new RoundingTimerViewModel(header, vm, precautionsSpecified,
                (result) =>
                {
                    this.DialogResult = result;
                    this.Close();
                },
                organizationId);
        }

        public RoundingTimerViewModel ViewModel => DataContext as RoundingTimerViewModel;
    }
}
