/*
 * Drives the setup wizard's progress page from WiX bootstrapper engine events. The constructor
 * subscribes to the engine's plan, cache, execute and MSI message events and to the wizard's State
 * changes. The handlers fold cache and execute percentages into one Progress value, show the
 * latest MSI message, and answer each cancellable callback with Cancel once the wizard is marked
 * canceled. Header, Description and Message are computed from the wizard's state and planned
 * action, so they are announced again whenever that state changes.
 */
using System;
using System.Linq;
using Ascom.Unite.Installer.Unite.Common;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
    public class ProgressViewModel : PageViewModel
    {
        private readonly Model model;
        private readonly WizardViewModel wizardViewModel;

        /// <summary>
        /// Progress is the combined percentage shown to the view, built from cacheProgress and
        /// executeProgress, each of which holds the engine's latest 0 to 100 value for its phase.
        /// </summary>
        private int progress;
        private int cacheProgress;
        private int executeProgress;
        private string msiMessage = "Please wait...";
        private string message;
        private bool removing = false;

        public ProgressViewModel(Model model, WizardViewModel wizardViewModel)
        {
            this.model = model;
            this.wizardViewModel = wizardViewModel;
            // The name check relies on the wizard's property also being called State, since
            // nameof(this.State) yields just "State".
            this.wizardViewModel.PropertyChanged += (sender, args) => {
                if (args.PropertyName == nameof(this.State))
                {
                    if (State == InstallationState.DetectedNewer || State == InstallationState.DetectedPresent)
                    {
                        removing = true;
                    }

                    // These properties read wizardViewModel.State instead of stored values, so the
                    // view refreshes them only when this page raises their change notifications.
                    this.RaisePropertyChanged(() => this.ProgressEnabled);
                    this.RaisePropertyChanged(() => this.State);
                    this.RaisePropertyChanged(() => this.Header);
                    this.RaisePropertyChanged(() => this.Description);
                    this.RaisePropertyChanged(() => this.Message);
                }
            };

            model.Bootstrapper.ExecuteMsiMessage += this.ExecuteMsiMessage;
            model.Bootstrapper.ExecuteProgress += this.ApplyExecuteProgress;
            model.Bootstrapper.PlanBegin += this.PlanBegin;
            model.Bootstrapper.PlanPackageComplete += this.PlanPackageComplete;
            model.Bootstrapper.Progress += this.ApplyProgress;
            model.Bootstrapper.CacheAcquireProgress += this.CacheAcquireProgress;
            model.Bootstrapper.CacheComplete += this.CacheComplete;
        }

        /// <summary>
        /// Any planned action other than Uninstall, including install and layout, gets the
        /// installation header.
        /// </summary>
        public override string Header => this.wizardViewModel.PlannedAction == LaunchAction.Uninstall ? "Uninstallation Progress" : "Installation Progress";

        /// <summary>
        /// Detected states take priority: with requirement errors the page reports unmet
        /// prerequisites, otherwise an existing version. In all other states the text follows the
        /// planned action.
        /// </summary>
        public override string Description =>
            State == InstallationState.DetectedNewer || State == InstallationState.DetectedPresent 
                ? this.wizardViewModel.RequirementErrors.Count != 0
                    ? "Prerequisites are not met"
                    : "An existing version of the software has been found."
                : this.wizardViewModel.PlannedAction != LaunchAction.Uninstall
                    ? "Please wait while the Setup Wizard installs the application(s)."
                    : "Please wait while the Setup Wizard removes the application(s).";
                

        /// <summary>
        /// The progress bar is enabled only while the wizard is in the Applying state.
        /// </summary>
        public bool ProgressEnabled => wizardViewModel.State == InstallationState.Applying;

        public InstallationState State => wizardViewModel.State;

        public int Progress { get => this.progress;
            set { this.progress = value; this.RaisePropertyChanged(() => this.Progress); } }

        public string MsiMessage { get => this.msiMessage;
            set { this.msiMessage = value; this.RaisePropertyChanged(() => this.MsiMessage); } }

        public string Message
        {
            get
            {
                // Fixed texts cover the detection, initializing and applying states. Only the
                // remaining states return what the setter stored, so a value set during Applying
                // stays hidden until the state changes.
                switch (State)
                {
                    case InstallationState.DetectedAbsent:
                        return "Click Install to begin the installation. Click Back to review or change any of your installation settings. Click Cancel to exit the wizard.";
                    case InstallationState.DetectedNewer:
                        // For DetectedNewer, any requirement errors replace the standard text, one
                        // error per line.
                        return this.wizardViewModel.RequirementErrors.Count != 0
                            ? string.Join(Environment.NewLine, this.wizardViewModel.RequirementErrors)
                            : "The existing software must be uninstalled before this version can be installed. Please exit the installer.";
                    case InstallationState.DetectedPresent:
                        return "An existing version of the software has been found. Please uninstall the existing version from the Control Panel in Windows.";
                    case InstallationState.Initializing:
                    case InstallationState.Applying:
                        return "Please wait while the wizard installs Ascom Unite Aware.";
                    default:
                        return this.message;
                }
            }
            set { this.message = value; this.RaisePropertyChanged(() => this.Message); }
        }

        private void PlanBegin(object sender, PlanBeginEventArgs e)
        {
            // lock(this) serializes the engine handlers on this instance, so each update of the
            // progress fields and MsiMessage completes before another handler reads them.
            lock (this)
            {
                this.MsiMessage = "Please wait...";
            }
        }

        private void PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
        {
        }

        private void ExecuteMsiMessage(object sender, ExecuteMsiMessageEventArgs e)
        {
            lock (this)
            {
                // The data items are appended after a colon, each preceded by a space: items "a"
                // and "b" for package P give "P: a b".
                var m = e.Data.Aggregate(":", (current, d) => current + $" {d}");
                this.MsiMessage = $"{e.PackageId}{m}";
                // Returning Result.Cancel makes the engine stop the running operation once the
                // user has canceled in the wizard.
                e.Result = this.wizardViewModel.Canceled ? Result.Cancel : Result.Ok;
            }
        }

        private void ApplyProgress(object sender, ProgressEventArgs e)
        {
            lock (this)
            {
                // The overall progress percentage is not used here; this handler only relays
                // cancellation.
                e.Result = this.wizardViewModel.Canceled ? Result.Cancel : Result.Ok;
            }
        }

        private void CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
        {
            lock (this)
            {
                this.cacheProgress = e.OverallPercentage;
                // A layout run has no execute phase, so cache progress counts in full; otherwise
                // the two phases are averaged, e.g. cache 60 and execute 20 give 40.
                this.Progress = (this.cacheProgress + this.executeProgress) / (this.model.Command.Action == LaunchAction.Layout ? 1 : 2);
                e.Result = this.wizardViewModel.Canceled ? Result.Cancel : Result.Ok;
            }
        }

        private void CacheComplete(object sender, CacheCompleteEventArgs e)
        {
            lock (this)
            {
                // Sets the cache half to 100 even if the last acquire event reported less.
                this.cacheProgress = 100;
                this.Progress = (this.cacheProgress + this.executeProgress) / (this.model.Command.Action == LaunchAction.Layout ? 1 : 2);
            }
        }
        
        private void ApplyExecuteProgress(object sender, ExecuteProgressEventArgs e)
        {
            lock (this)
            {
                this.executeProgress = e.OverallPercentage;
                // This always averages the two phases; e.g. cache 100 and execute 50 give 75.
                this.Progress = (this.cacheProgress + this.executeProgress) / 2;

                // When running embedded, progress is also forwarded through the engine to the
                // bundle that launched this one.
                if (this.model.Command.Display == Display.Embedded)
                {
                    this.model.Engine.SendEmbeddedProgress(e.ProgressPercentage, this.Progress);
                }

                e.Result = this.wizardViewModel.Canceled ? Result.Cancel : Result.Ok;
            }
        }
    }
}
