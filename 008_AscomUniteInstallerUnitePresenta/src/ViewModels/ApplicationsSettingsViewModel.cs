/*
 * Backs the page that edits the alarm agent and event view client settings, kept in the
 * ApplicationsSettings part of the installer settings that the wizard returns for
 * model.UniteAmAppSettingsName. On first use it creates that part and fills it from the machine
 * name and engine string variables; otherwise it reloads the saved values. Each setter writes
 * through to the shared settings object, refreshes the page state and raises change notifications.
 */
using System;
using System.Linq.Expressions;
using Ascom.Unite.Installer.Unite.Presentation.Client.DataContracts;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels
{
	public class ApplicationsSettingsViewModel : PageViewModel
	{
		private readonly string appId;
		private readonly Model model;
		private readonly InstallerSettingsDataContract installerSettings;
		private readonly ApplicationsSettingsDataContract settings;
		private string eventViewClientDescription;
		private string alarmAgentClientId;
		private string alarmAgentPort;
		private string information;

		public ApplicationsSettingsViewModel(Model model, WizardViewModel wizardViewModel)
		{
			this.model = model;

			var installerSettingsDataContract = wizardViewModel.GetApplicationSettings(model.UniteAmAppSettingsName);
			if (installerSettingsDataContract.ApplicationsSettings == null)
			{
				installerSettingsDataContract.ApplicationsSettings = new ApplicationsSettingsDataContract();
				// settings must be assigned before the property setters below run, because each
				// setter copies its value into settings only when settings is non-null.
				settings = installerSettingsDataContract.ApplicationsSettings;
				AlarmAgentClientId = Environment.MachineName;
				AlarmAgentPort = model.Engine.StringVariables["BURN_ALARMAGENT_PORT"];
				// An empty variable falls back to "Client " plus the machine name, so machine WS01
				// gives "Client WS01".
				EventViewClientDescription = string.IsNullOrEmpty(model.Engine.StringVariables["BURN_EVENTCLIENT_DESCRIPTION"])
					? "Client " + Environment.MachineName
					: model.Engine.StringVariables["BURN_EVENTCLIENT_DESCRIPTION"];
			}
			else
			{
				settings = installerSettingsDataContract.ApplicationsSettings;
				// Port and client id go straight into the fields, so they skip the trim and the
				// refresh in their setters; only the description goes through its setter.
				alarmAgentPort = settings.AlarmAgentServicePorts;
				alarmAgentClientId = settings.AlarmAgentClientId;
				EventViewClientDescription = wizardViewModel.CommandLineFirst("BURN_EVENTCLIENT_DESCRIPTION", settings.EventViewClientDescription);
			}

			RefreshInformation();
		}

		public override string Header => "Applications settings";
		public override string Description => "Configure settings for the selected application(s)";

		public string EventViewClientDescription
		{
			get
			{
				return eventViewClientDescription; 
			}
			set 
			{
				eventViewClientDescription = value;
				RefreshInformation();
				RaisePropertyChanged(() => EventViewClientDescription);
				if (settings != null)
				{
					settings.EventViewClientDescription = eventViewClientDescription;
				}
			}
		}

		public string AlarmAgentClientId
		{
			get { return alarmAgentClientId; }
			set
			{
				// Leading and trailing whitespace is removed; a null value stays null because of
				// the ?. operator.
				alarmAgentClientId = value?.Trim();
				RefreshInformation();
				RaisePropertyChanged(() => AlarmAgentClientId);
				if (settings != null)
				{
					settings.AlarmAgentClientId = alarmAgentClientId;
				}
			}
		}

		public string AlarmAgentPort
		{
			get { return alarmAgentPort; }
			set
			{
				alarmAgentPort = value;
				RefreshInformation();
				RaisePropertyChanged(() => AlarmAgentPort);
				if (settings != null)
				{
					settings.AlarmAgentServicePorts = alarmAgentPort;
				}
			}
		}

		public string Information
		{
			get { return information; }
			set
			{
				information = value;
				RaisePropertyChanged(() => Information);
				RaisePropertyChanged(() => InformationExists);
			}
		}

		public bool InformationExists => !string.IsNullOrEmpty(information);

		public bool AlarmAgentActive => model.IsAlarmAgentInstall;

		public bool UniteAssignActive => model.IsUniteAssignInstall;

		public bool UniteAmActive => model.IsUniteAmInstall;

		/// <summary>
		/// Re-raises the Active flags because the selection page sets these install flags on the
		/// same model.
		/// </summary>
		public override void BecameCurrent()
		{
			base.BecameCurrent();

			RaisePropertyChanged(() => AlarmAgentActive);
			RaisePropertyChanged(() => UniteAssignActive);
			RaisePropertyChanged(() => UniteAmActive);

			RefreshInformation();
		}

		/// <summary>
		/// Clears Information and sets CanProceed to true on every call, so this page never holds
		/// the wizard back.
		/// </summary>
		private void RefreshInformation()
		{
			bool proceed = true;

			Information = string.Empty;
			CanProceed = proceed;
		}



	}
}
