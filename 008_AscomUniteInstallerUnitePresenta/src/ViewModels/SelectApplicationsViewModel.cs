/*
 * Backs the page where the user picks which client applications to install. Each Install* setter
 * writes an install flag on the shared model, saves the choice to the persisted settings, and sets
 * the matching package's RequestState before refreshing the page. A refresh shows or hides the
 * applications settings page, re-raises the version and size properties, and sets CanProceed from
 * the install-or-upgrade check. The Information getter compares the size of the chosen packages
 * with free disk space.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;
using Ascom.Unite.Installer.Unite.Presentation.Client.Views;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public class SelectApplicationsViewModel : PageViewModel
	{
		private readonly Model _model;
		private readonly WizardViewModel _wizardViewModel;
		private readonly ApplicationsThatWereActivatedDataContract _settings;

		public SelectApplicationsViewModel(Model model, WizardViewModel wizardViewModel) : base(true)
		{
			_model = model;
			_wizardViewModel = wizardViewModel;

			var installerSettingsDataContract = wizardViewModel.GetApplicationSettings(model.UniteAmAppSettingsName);
			if (installerSettingsDataContract.ApplicationsThatWereActivated == null)
			{
				// _settings is assigned first because the property setters below write into it. An
				// engine variable equal to exactly "1" turns an application on; any other value
				// leaves it off.
				_settings = installerSettingsDataContract.ApplicationsThatWereActivated = new ApplicationsThatWereActivatedDataContract();
				InstallUniteAlarmAgent = model.Engine.StringVariables["BURN_ACTIVATE_ALARM_AGENT"] == "1";
				InstallUniteView = model.Engine.StringVariables["BURN_ACTIVATE_EVENT_VIEW"] == "1";
				InstallUniteAssign = model.Engine.StringVariables["BURN_ACTIVATE_ASSIGN"] == "1";
				InstallUniteAm = model.Engine.StringVariables["BURN_ACTIVATE_UNITEAM"] == "1";
			}
			else
			{
				_settings = installerSettingsDataContract.ApplicationsThatWereActivated;
				// These assignments run the full setters, so during construction each one also
				// updates package request states and refreshes the page.
				InstallUniteAlarmAgent = wizardViewModel.CommandLineFirst("BURN_ACTIVATE_ALARM_AGENT", _settings.AlarmAgentWasActivated);
				InstallUniteView = wizardViewModel.CommandLineFirst("BURN_ACTIVATE_EVENT_VIEW", _settings.EventViewWasActivated);
				InstallUniteAssign = wizardViewModel.CommandLineFirst("BURN_ACTIVATE_ASSIGN", _settings.AssignWasActivated);
				InstallUniteAm = wizardViewModel.CommandLineFirst("BURN_ACTIVATE_UNITEAM", _settings.UniteAMClientWasActivated);
			}
		}

		public override string Header => "Application selection";
		public override string Description => "Select application(s) to install.";

		public bool InformationExists
		{
			get { return InstallUniteView || InstallUniteAssign || InstallUniteAlarmAgent || InstallUniteAm; }
		}

		public string Information
		{
			get
			{
				long installationSize = 0;

				if (_model.Packages == null)
				{
					return string.Empty;
				}

				// Packages are matched by fixed ids; a package with any other key, or one that is
				// not selected, adds nothing to the total.
				foreach (var package in _model.Packages)
				{
					if (package.Key == "AlarmAgentClient" && InstallUniteAlarmAgent)
					{
						installationSize += package.Value.InstallSize;
					}
					if (package.Key == "EventViewClient" && InstallUniteView)
					{
						installationSize += package.Value.InstallSize;
					}
					if (package.Key == "AssignClient" && InstallUniteAssign)
					{
						installationSize += package.Value.InstallSize;
					}
					if (package.Key == "UniteAMClient" && InstallUniteAm)
					{
						installationSize += package.Value.InstallSize;
					}

				}

				// Reserve extra space for installation
				var requiredSpace = installationSize + (512 * 1024 * 1024);

				var driveInfo = new DriveInfo(_model.InstallLocation);
				var availableSpace = driveInfo.AvailableFreeSpace;

				string availableSpaceString = GetFormattedFileSize(availableSpace);
				string installationSizeString = GetFormattedFileSize(installationSize);
				string requiredSpaceString = GetFormattedFileSize(requiredSpace);

				var info = $"Install size: {installationSizeString}\nRequired for installation: {requiredSpaceString}\nAvailable space: {availableSpaceString}";
				// Reading this getter also updates CanProceed. For example, 1 GB of packages plus
				// the 512 MB reserve needs more than 1.5 GB free, and an exact match still blocks
				// because the test is strict.
				CanProceed = availableSpace > requiredSpace;

				return info;
			}
		}

		public string UniteAlarmAgentVersion => ProductVersion("AlarmAgentClient");
		public string UniteAmVersion => ProductVersion("UniteAMClient");
		public string UniteAssignVersion => ProductVersion("AssignClient");
		public string UniteViewVersion => ProductVersion("EventViewClient");

		public enum ActionChoice
		{
			Install,
			KeepVersion,
			Upgrade,
			Ignore
		}


		/// <summary>
		/// Install and Upgrade require the package to be acted on; KeepVersion and Ignore do not.
		/// </summary>
		public bool DoAction(ActionChoice choice)
		{
			return (choice == ActionChoice.Install) || (choice == ActionChoice.Upgrade);
		}

		/// <summary>
		/// Maps a checkbox state to an action: unchecked gives Ignore, so unchecking
		/// produces RequestState.Absent here.
		/// </summary>
		public ActionChoice DoAction(bool choice)
		{
			return choice ? ActionChoice.Install : ActionChoice.Ignore;
		}


		public override void BecameCurrent()
		{
			base.BecameCurrent();
			RefreshInformation();
		}

		public void RefreshApplications()
		{
			RaisePropertyChanged(() => InstallUniteAm);
			RaisePropertyChanged(() => InstallUniteAssign);
			RaisePropertyChanged(() => InstallUniteAlarmAgent);
			RaisePropertyChanged(() => InstallUniteView);
		}

		private void UpdatePackageInstallAction(string packageId, ActionChoice installActionChoice)
		{
			Trace.WriteLine($"UpdatePackageInstallAction: packageId={packageId}, installActionChoice={installActionChoice}");

			// Ids missing from _model.Packages are ignored, so no request state is set for them.
			if (!_model.Packages.ContainsKey(packageId))
			{
				return;
			}

			var packageInformation = _model.Packages[packageId];

			// A null RequestState leaves the decision to the engine's own planning; only Ignore
			// forces Absent.
			if (DoAction(installActionChoice) || installActionChoice == ActionChoice.KeepVersion)
			{
				packageInformation.RequestState = null;
			}
			else
			{
				packageInformation.RequestState = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.RequestState.Absent;
			}
			_model.Packages[packageId] = packageInformation;

		}


		private void RefreshInformation()
		{
			DoRefreshInformation();
		}

		public bool InstallUniteAm
		{
			get { return _model.IsUniteAmInstall; }
			set
			{
				// The chained assignment sets the model flag and saves the same value to the
				// settings; unchecking maps to Ignore, which requests the package Absent.
				_settings.UniteAMClientWasActivated = _model.IsUniteAmInstall = value;
				UpdatePackageInstallAction("UniteAMClient", DoAction(value));

				RefreshInformation();
			}
		}

		public bool InstallUniteView
		{
			get { return _model.IsEventViewInstall; }
			set
			{
				_settings.EventViewWasActivated = _model.IsEventViewInstall = value;
				UpdatePackageInstallAction("EventViewClient", DoAction(value));

				RefreshInformation();
			}
		}

		public bool InstallUniteAssign
		{
			get { return _model.IsUniteAssignInstall; }
			set
			{
				_settings.AssignWasActivated = _model.IsUniteAssignInstall = value;
				UpdatePackageInstallAction("AssignClient", DoAction(value));

				RefreshInformation();
			}
		}

		public bool InstallUniteAlarmAgent
		{
			get { return _model.IsAlarmAgentInstall; }
			set
			{
				_settings.AlarmAgentWasActivated = _model.IsAlarmAgentInstall = value;
				UpdatePackageInstallAction("AlarmAgentClient", DoAction(value));

				RefreshInformation();
			}
		}

		/// <summary>
		/// Checks only the UniteAM and Assign clients. The page may proceed if either one is chosen
		/// and is either absent or older than the bundled version, or if it is not chosen but is
		/// installed and so will be removed. With only Assign chosen, installed 2.0 and bundled
		/// 2.1, the result is true.
		/// </summary>
		private bool WillInstallOrUpgrade()
		{
			if (InstallUniteAm && VersionIsOk(ProductInstalledVersion("UniteAMClient"), UniteAmVersion))
			{
				return true;
			}
			if (InstallUniteAssign && VersionIsOk(ProductInstalledVersion("AssignClient"), UniteAssignVersion))
			{
				return true;
			}
			if (!InstallUniteAm && !string.IsNullOrEmpty(ProductInstalledVersion("UniteAMClient")))
			{
				return true;
			}
			if (!InstallUniteAssign && !string.IsNullOrEmpty(ProductInstalledVersion("AssignClient")))
			{
				return true;
			}
			return false;
		}

		private bool VersionIsOk(string current, string target)
		{
			if (string.IsNullOrEmpty(current))
			{
				return true;
			}
			// Version.Parse throws FormatException on text it cannot parse. The comparison is
			// strict, so an equal version does not count as an upgrade.
			var currentVersion = Version.Parse(current);
			return (Version.Parse(target) > currentVersion);
		}


		private void DoRefreshInformation()
		{
			// The settings page holds fields only for the alarm agent and event view clients, so
			// it is shown only when one of them is selected.
			bool show = InstallUniteAlarmAgent || InstallUniteView;
			_wizardViewModel.ShowHideWizardPage(typeof(ApplicationsSettingsView), show);

			RaisePropertyChanged(() => UniteAlarmAgentVersion);
			RaisePropertyChanged(() => UniteAmVersion);
			RaisePropertyChanged(() => InformationExists);
			RaisePropertyChanged(() => Information);
			// Set last, so it replaces any value the Information getter assigned while handlers of
			// the change above read it.
			CanProceed = WillInstallOrUpgrade();
		}

		private string ProductVersion(string productId)
		{
			// Reads the engine variable named by the product id plus "Version", for example
			// AssignClientVersion.
			return _model.Engine.StringVariables[productId + "Version"];
		}

		private string GetFormattedFileSize(long size)
		{
			var unit = new[] { "byte", "kb", "MB", "GB", "TB" };

			var index = 0;

			// Integer division drops the remainder: 1,610,612,736 bytes becomes 1 after three
			// divisions and prints "1 GB". TB is the largest unit.
			while (size >= 1024 && index + 1 < unit.Length)
			{
				index++;
				size /= 1024;
			}

			return $"{size:0.##} {unit[index]}";
		}

		private string ProductInstalledVersion(string productId)
		{
			var result = string.Empty;
			if (_wizardViewModel.IsProductInstalled(productId))
			{
				// When the package reports no installed version, the bundled version is used
				// instead, which VersionIsOk then treats as equal and so not an upgrade.
				result = _model.Packages[productId].InstalledVersion == null ? ProductVersion(productId) : _model.Packages[productId].InstalledVersion.ToString();
			}
			return result;
		}
	}
}
