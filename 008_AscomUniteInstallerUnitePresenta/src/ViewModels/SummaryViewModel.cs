/*
 * Backs the summary page shown before installation. It exposes a fixed header and text, reads the
 * installation state from the wizard on each access, and allows proceeding from the start.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public class SummaryViewModel : PageViewModel
    {
        private readonly Model model;
        private readonly WizardViewModel wizardViewModel;
        private readonly List<string> deprecatedLogs = new List<string>();
        private readonly bool isAdmin;

        public SummaryViewModel(Model model, WizardViewModel wizardViewModel)
        {
            this.model = model;
            this.wizardViewModel = wizardViewModel;
            // No check is needed on this page, so Next is enabled immediately.
            this.CanProceed = true;
        }

        public RelayCommand RemoveEventLogsCommand { get; set; }

        public override string Header => "Summary";

        public override string Description => "Summary page before the installation starts";

        public string ResultingText => "Installation is ready to proceed. Press install to continue.";

        public InstallationState State => wizardViewModel.State;
    }
}
