/*
 * Backs the final wizard page, which reports the outcome from the wizard view model's State,
 * PlannedAction and RebootRequired. When the wizard reports a change to "State", it re-raises
 * every property derived from it so the view refreshes the header, texts and flags together. If a
 * reboot is needed, it also asks for a message box.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public class FinishViewModel : PageViewModel
	{
		private readonly Model model;
		private readonly WizardViewModel wizardViewModel;

		public FinishViewModel(Model model, WizardViewModel wizardViewModel)
		{
			this.model = model;
			this.wizardViewModel = wizardViewModel;

			// The property name is compared as a literal string, so it must match the wizard view
			// model's property name exactly or this page never updates.
			wizardViewModel.PropertyChanged += (sender, args) =>
			{
				if (args.PropertyName == "State")
				{
					RaisePropertyChanged(() => State);
					RaisePropertyChanged(() => Succeeded);
					RaisePropertyChanged(() => Failed);
					RaisePropertyChanged(() => Error);
					RaisePropertyChanged(() => Header);
					RaisePropertyChanged(() => Description);
					RaisePropertyChanged(() => ResultingText);
					RaisePropertyChanged(() => RebootRequired);

					if (RebootRequired)
					{
						OnMessageBoxDisplayRequest("The system needs a reboot to complete the installation.");
					}
				}
			};
		}

		public override string Header => Failed ? "Failure" : "Complete";
		public override string Description => string.Empty;

		public string ResultingText
		{
			// A successful Install, for example, yields "The installation is complete. Click the
			// Finish button to exit the setup wizard!"
			get { return string.Format("{0}. Click the Finish button to exit the setup wizard!", InstallationResult()); }
		}

		public InstallationState State
		{
			get { return wizardViewModel.State; }
		}

		public bool Succeeded
		{
			get { return State == InstallationState.Applied; }
		}

		public bool Failed
		{
			get { return State == InstallationState.Failed; }
		}

		public bool RebootRequired
		{
			get { return wizardViewModel.RebootRequired; }
		}

		public string Error
		{
			get
			{
				// Joins the two sentences with a space, then adds a blank line before the log-file
				// label; LogFile supplies the path shown after it.
				return string.Format("{0} {1}{2}{3}",
					"The setup wizard ended prematurely because of an error.",
					"Your system has not been modified. Please contact support for assistance troubleshooting this installation.",
					Environment.NewLine + Environment.NewLine,
					"Log files that contains detailed information can be found here:");
			}
		}

		public string LogFile
		{
			get { return model.Engine.StringVariables["WixBundleLog"]; }
		}

		private string InstallationResult()
		{
			string result;
			switch (wizardViewModel.PlannedAction)
			{
				case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Install:
					result = Failed
						? "The installation failed"
						: "The installation is complete";
					break;
				case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Repair:
					result = Failed
						? "Failed to repair the product"
						: "The product has been successfully repaired";
					break;
				case Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LaunchAction.Uninstall:
					result = Failed
						? "Failed to uninstall the product"
						: "The product has been uninstalled";
					break;
				// Any launch action other than Install, Repair and Uninstall ends here, whatever
				// the state.
				default:
					result = "Unexpected action state";
					break;
			}
			return result;
		}
	}
}
