/*
 * Reacts to server notifications about location licenses, modules, site validation, integration
 * state and driver settings, and runs the add, remove and location-condition flows of the
 * integrations screen. Each notification handler parses its NotificationData, drops it unless it
 * concerns the current site or selection, then fetches fresh data through a facade and applies it
 * on the UI thread. Work that reaches the service sets IsBusy and chains continuations scheduled
 * on the captured synchronization context, with a final continuation that clears IsBusy. Service
 * faults are recorded in ServiceFaultInfoHandler under fixed keys, and the success, cancel and
 * remove paths clear those keys again.
 */
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Xml.Linq;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using System.ComponentModel.Composition;
using Prism.Regions;
using ServiceLocation = Microsoft.Practices.ServiceLocation;
using System.Windows.Interactivity;
using System.Windows.Threading;
using Ascom.Unite.UtilityLibrary.Extensions;
using System.ServiceModel;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.Views;
using Microsoft.Win32;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
	public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
	{
		private void OnNotifyLocationLicenses(NotificationData data)
		{
			// Both the integration and its organization are needed for the reload below, so a
			// notification arriving with nothing selected is ignored.
			if (this.SelectedIntegration == null || this.SelectedIntegrationOrganization == null)
			{
				return;
			}

			LocationLicenseNotification notification = LocationLicenseNotification.Parse(data);

			int notificationIntegrationId = notification.IntegrationId;
			string notificationLicenseType = notification.LicenseType;
			// The test uses OR, so a notification for another integration still applies when its
			// license type text equals the name of the current license kind. For example, with
			// selected Id 7, a notification for integration 9 of the same kind still passes.
			if (notificationIntegrationId == this.SelectedIntegration.Id ||
			    notificationLicenseType.Equals(this.CurrentLicense.Kind.ToString()))
			{
				var licenseDataContract = new LocationLicenseDataContract();

				// Enum.Parse maps the license type text to the kind member of the same name and
				// throws ArgumentException when the text names no member.
				licenseDataContract.Kind = (IntegrationKindDataContract)Enum.Parse(typeof(IntegrationKindDataContract), notification.LicenseType);
				licenseDataContract.TotalLocations = notification.LicensesAmount;
				licenseDataContract.AllocatedLocations = notification.LicensesAllocated;
				licenseDataContract.CurrentIntegrationAllocatedLocations = notification.CurrentIntegrationLicensesAllocated;

				this.CurrentLicense = licenseDataContract;

				// CurrentLicense has already been replaced at this point, so the license figures
				// refresh even when the location reload is skipped.
				if (this.isReloadActive)
				{
					return; // Prevents unneeded repeated data retrieval from database since backend update is already in progress;
				}

				// During location-condition editing, the reload and the exit from edit mode run
				// only in the dialog's callback, after the user has been warned that the
				// conditions must be updated.
				if (this.IsEditingLocationConditions)
				{
					CommonDialogHelpers.ShowInformationDialog(
						this.resourceManager,
						"LocationCondition.Update.Required.Title",
						"LocationCondition.Update.Required.Statement",
						ModalDialogIconType.Warning,
						() =>
						{
							this.IsBusy = true;

							// Of the two continuations, the first loads the locations and
							// refreshes the procedures. The second runs whatever the first's
							// outcome, because ContinueWith has no continuation options, so IsBusy
							// and edit mode are always reset.
							AlarmManagementFacade.Instance
								.GetLocationsWithConditionByOrganization(
									this.SelectedIntegration.Id,
									this.SelectedIntegrationOrganization.Id)
								.ContinueWith(
									innerTask =>
									{
										// Reading innerTask.Result rethrows a fetch failure as an
										// AggregateException inside this continuation, and the
										// reset continuation still runs afterwards.
										this.AddLocationsWithCondition(innerTask.Result);

										this.RefreshCatchNetProcedures();
									},
									TaskScheduler.FromCurrentSynchronizationContext())
								.ContinueWith(
									completed =>
									{
										this.IsBusy = false;

										this.IsEditingLocationConditions = false;
									},
									TaskScheduler.FromCurrentSynchronizationContext());
						});

					return;
				}

				this.IsBusy = true;

				// This is the same reload as in the dialog callback, started at once because no
				// edits are open.
				AlarmManagementFacade.Instance
					.GetLocationsWithConditionByOrganization(
						this.SelectedIntegration.Id,
						this.SelectedIntegrationOrganization.Id)
					.ContinueWith(
						innerTask =>
						{
							this.AddLocationsWithCondition(innerTask.Result);

							this.RefreshCatchNetProcedures();
						},
						TaskScheduler.FromCurrentSynchronizationContext())
					.ContinueWith(
						completed =>
						{
							this.IsBusy = false;

							this.IsEditingLocationConditions = false;
						},
						TaskScheduler.FromCurrentSynchronizationContext());
			}
		}

		private void OnNotifyModule(NotificationData data)
		{
			ModuleNotification notification = ModuleNotification.Parse(data);

			// Only notifications for the site currently shown are handled.
			if (this.selectedSite == null || this.selectedSite.Id != notification.SiteId)
			{
				return;
			}

			// The module is refreshed only when some listed integration holds it. Otherwise the
			// notification is dropped without calling the service.
			IntegrationUiModel moduleIntegration = this.integrationCollection.FirstOrDefault(
				item => item.Module?.Id == notification.ModuleId);
			if (moduleIntegration == null)
			{
				return;
			}

			// This continuation has no scheduler argument, so the projection is posted to the
			// dispatcher. ModuleConverter.Project writes into the existing Module object of the
			// integration rather than replacing it.
			SystemSetupFacade.Instance.GetModule(notification.ModuleId, this.selectedSite)
				.ContinueWith((task) =>
				{
					Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(() =>
					{
						ModuleConverter.Project(task.Result, moduleIntegration.Module);
					});
				});
		}

		private void OnNotifySiteValidationResultsUpdated(NotificationData data)
		{
			int notificationSiteId = SiteNotification.Parse(data).SiteId;
			// Validation starts for the site named in the notification, not only for the selected
			// site.
			this.InitiateValidation(notificationSiteId);
		}

		private void OnSiteValidationResultsRequested(NotificationData data)
		{
			// This is handled exactly like a validation-results update, so both notifications
			// start validation for the named site.
			int notificationSiteId = SiteNotification.Parse(data).SiteId;
			this.InitiateValidation(notificationSiteId);
		}

		private void OnIntegrationStateUpdated(NotificationData data)
		{
			int integrationId = IntegrationNotification.Parse(data).IntegrationId;

			// Only a state change of the selected integration triggers a reload of its view model.
			// Other integrations are ignored.
			if (this.SelectedIntegration != null
			    && this.SelectedIntegration.Id == integrationId)
			{
				// The asynchronous reload is queued on the dispatcher, and this handler returns
				// without waiting for it.
				Ascom.Unite.Presentation.Facades.Dispatcher.BeginInvoke(async () =>
				{
					await this.LoadIntegrationViewModelAsync();
				});
			}
		}

		private void AddIntegrationCommandExecute()
		{
			// Adding stops before any service call when ModuleForIntegrationNotAdded reports true.
			if (this.ModuleForIntegrationNotAdded())
			{
				return;
			}

			if (this.DisplayInstancesContentControl)
			{
				this.LoadExtensionData();
			}

			this.IsBusy = true;

			// A stale unknown-error message is cleared before the new attempt, so only a fault
			// from this attempt is shown.
			this.ServiceFaultInfoHandler.RemoveFault("UnknownException");

			// HandleAddIntegrationFault is passed as the fault callback.
			// UpdateIntegrationListOnSuccessTask turns the result into a bool, the next step
			// resets the form only when that bool is true, and the last step clears IsBusy.
			AlarmManagementFacade.Instance
				.AddIntegration(this.Integration, this.HandleAddIntegrationFault)
				.ContinueWith(this.UpdateIntegrationListOnSuccessTask, TaskScheduler.FromCurrentSynchronizationContext())
				.ContinueWith(
					task =>
					{
						// Here task.Result is the bool returned by
						// UpdateIntegrationListOnSuccessTask, so the kind selector and the name
						// are reset only after a successful add.
						if (task.Result)
						{
							this.integrationKinds.View.MoveCurrentToFirst();

							this.integration.Name = string.Empty;
						}
					},
					TaskScheduler.FromCurrentSynchronizationContext())
				.ContinueWith(
					completed => this.IsBusy = false,
					TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Adds the newly created integration to the list when the add operation succeeded.
		/// </summary>
		/// <param name="task">The add integration task.</param>
		/// <returns><c>true</c> if the integration was added; otherwise, <c>false</c>.</returns>
		private bool UpdateIntegrationListOnSuccessTask(Task<IntegrationModel> task)
		{
			// A faulted add leaves the list, the form and the recorded faults as they are.
			// Returning false also stops the form reset in the next continuation.
			if (task.IsFaulted)
			{
				return false;
			}

			// On success, both the license warning and the unknown-error entry left from earlier
			// attempts are removed.
			this.ServiceFaultInfoHandler.RemoveFault(AddIntegrationLicenseValidationFault);
			this.ServiceFaultInfoHandler.RemoveFault("UnknownException");

			this.AddIntegrationSucceeded?.Invoke(this, EventArgs.Empty);

			// The new integration is converted to a UI model, added to the list, and given its
			// device name. The module list is then reloaded.
			IntegrationUiModel addedIntegration = Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.IntegrationConverter.Convert(task.Result);

			this.integrationCollection.Add(addedIntegration);

			this.SetIntegrationDeviceName(addedIntegration);

			this.LoadListOfModules();

			// The help event carries the integration kind of the form's template, not the kind of
			// the converted result.
			this.eventAggregator.GetEvent<IntegrationHelpEvent>().Publish(this.integration.Template.IntegrationKind);

			string ownerName = IntegrationKindDataContractConverter.ConvertToOwnerName(addedIntegration.Kind);
			// The owner is registered in the relational mapping cache only when its kind converts
			// to a non-empty owner name.
			if (!Ascom.Unite.UtilityLibrary.Extensions.EnumerableExtensions.IsNullOrEmpty(ownerName))
			{
				RelationalMappingCache.Instance.EnsureOwnerAdded(ownerName);
			}

			// Subscribers receive the alarm-management data-contract form of the added
			// integration.
			this.eventAggregator.GetEvent<IntegrationAddedEvent>().Publish(Ascom.Unite.Presentation.Facades.Converters.IntegrationConverter.ConvertAlarmManagement(addedIntegration));

			return true;
		}

		private void CancelAddIntegrationCommandExecute()
		{
			// Cancel resets the form and clears the add-related faults. The build license fault is
			// left in place.
			this.integrationKinds.View.MoveCurrentToFirst();

			this.Integration.Name = string.Empty;

			this.ServiceFaultInfoHandler.RemoveFault(AddIntegrationLicenseValidationFault);
			this.ServiceFaultInfoHandler.RemoveFault("UnknownException");
		}

		private void NotifyIsBusy(bool arg)
		{
			// All plain bool busy notifications share the single busy key "IntegrationIsBusy",
			// while named event args use their own key.
			this.BusyWaiter.SetBusyState("IntegrationIsBusy", arg);
		}

		private void NotifyIsBusyNamedEventArgs(IntegrationIsBusyNamedEventArgs arg)
		{
			this.BusyWaiter.SetBusyState(arg.Name, arg.IsBusy);
		}

		private void OnEventManagerDriverSettingsUpdated(NotificationData data)
		{
			// Driver settings matter only for a selected integration whose template uses the event
			// manager.
			if (this.SelectedIntegration == null || !this.SelectedIntegration.Template.UsesEventManager)
			{
				return;
			}

			DriverNotification notification = DriverNotification.Parse(data);

			// Settings are refreshed only for the matching driver, and only while it is not being
			// edited, so open edits are not overwritten.
			if (this.SelectedIntegration.Driver.Id == notification.DriverId && !this.SelectedIntegration.Driver.IsEditing)
			{
				this.RefreshSelectedIntegrationDriverSettings();
			}
		}

		/// <summary>
		/// Reload resource on event
		/// </summary>
		/// <param name="reload">The event payload.</param>
		private void ReloadResourceOnEvent(bool reload)
		{
			// The payload is not read. Any such event clears the nurse-call loading busy state.
			this.BusyWaiter.SetBusyState("NurseCallEventsLoading", false);
		}

		private bool CanAddIntegration()
		{
			// Both the add rule and the plugin check must pass. The rule also receives the
			// location-condition editing flag.
			if (!IntegrationAddRule.HasWhatAddNeeds(this.Integration, this.IsEditingLocationConditions))
			{
				return false;
			}

			return this.VerifyIntegrationPluginsCanAdd();
		}

		/// <summary>
		/// Handles the add integration fault.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <returns><c>true</c> if handled; otherwise, <c>false</c>.</returns>
		private bool HandleAddIntegrationFault(Exception exception)
		{
			// Check if the exception is a license validation fault.
			var licenseValidationFault = exception as FaultException<Ascom.Unite.Services.DataContracts.ServiceFaults.LicenseValidationServiceFault>;
			if (licenseValidationFault != null)
			{
				// Handle the license warning as a service warning instead of a service error to ensure
				// that the content is always visible in the UI.
				if (licenseValidationFault.Detail.Count > 0)
				{
					// The count-specific message is used when the fault detail holds entries, and
					// the general message is used when it is empty.
					this.ServiceFaultInfoHandler.AddFault(AddIntegrationLicenseValidationFault, new ServiceFaultInfo(ServiceFaultKind.Warning, this.resourceManager.GetStringSafe("IntegrationsViewModel_AddIntegration_LicenseValidationFault_Count")));
				}
				else
				{
					this.ServiceFaultInfoHandler.AddFault(AddIntegrationLicenseValidationFault, new ServiceFaultInfo(ServiceFaultKind.Warning, this.resourceManager.GetStringSafe("IntegrationsViewModel_AddIntegration_LicenseValidationFault_General")));
				}

				return true;
			}

			// The explicit checks run in this order: license, event manager, module. All three
			// record under the add license key, and anything left falls through to the
			// unknown-exception handler.
			if (ServiceFaultHelper.HandleEventManagerFault(AddIntegrationLicenseValidationFault, exception, this.ServiceFaultInfoHandler, this.resourceManager))
			{
				return true;
			}

			if (this.HandleModuleServiceFault(AddIntegrationLicenseValidationFault, exception))
			{
				return true;
			}

			// Handle any unknown exceptions. Any service fault types handled explicitly should appear before this line in the method.
			return ServiceFaultHelper.HandleUnknownException("UnknownException", exception, this.ServiceFaultInfoHandler, this.resourceManager);
		}

		/// <summary>
		/// Handles the build integration fault.
		/// </summary>
		/// <param name="exception">The exception.</param>
		/// <returns><c>true</c> if handled; otherwise, <c>false</c>.</returns>
		private bool HandleBuildIntegrationFault(Exception exception)
		{
			// Check if the exception is a license validation fault.
			var licenseValidationFault = exception as FaultException<Ascom.Unite.Services.DataContracts.ServiceFaults.LicenseValidationServiceFault>;
			if (licenseValidationFault != null)
			{
				// Handle the license warning as a service warning instead of a service error to ensure
				// that the content is always visible in the UI.
				if (licenseValidationFault.Detail.Count > 0)
				{
					// These use the same count and general split as the add handler, but under the
					// build key and with the build messages.
					this.ServiceFaultInfoHandler.AddFault(BuildIntegrationLicenseValidationFault, new ServiceFaultInfo(ServiceFaultKind.Warning, this.resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_Count")));
				}
				else
				{
					this.ServiceFaultInfoHandler.AddFault(BuildIntegrationLicenseValidationFault, new ServiceFaultInfo(ServiceFaultKind.Warning, this.resourceManager.GetStringSafe("IntegrationsViewModel_BuildIntegration_LicenseValidationFault_General")));
				}

				return true;
			}

			if (ServiceFaultHelper.HandleEventManagerFault(BuildIntegrationLicenseValidationFault, exception, this.ServiceFaultInfoHandler, this.resourceManager))
			{
				return true;
			}

			if (this.HandleModuleServiceFault(BuildIntegrationLicenseValidationFault, exception))
			{
				return true;
			}

			// Handles InvalidIntegrationStateFault
			if (this.HandleInvalidIntegrationStateFault(exception))
			{
				return true;
			}

			// Unlike the add handler, there is no catch-all here, so an unrecognized build fault
			// is reported as unhandled by returning false.
			return false;
		}

		private bool CanRemoveIntegration(IntegrationUiModel model)
		{
			// Removal is blocked while location conditions are being edited.
			return model != null && !this.IsEditingLocationConditions;
		}

		private void RemoveIntegration(IntegrationUiModel model)
		{
			// Removal is refused while the integration still has organizations mapped and
			// the department check is on.
			if (this.checkForDeptMappings && model.Organizations.Any())
			{
				// The dialog's close callback does nothing, so the integration stays in the list.
				CommonDialogHelpers.ShowInformationDialog(
					this.resourceManager,
					"Integration.Error.DepartmentsMapped.Title",
					"Integration.Error.DepartmentsMapped.Statement",
					ModalDialogIconType.Error,
					() => {return;});

				return;
			}

			CommonDialogHelpers.ShowConfirmationDialog(
				this.resourceManager,
				"Integrations.Confirmation.DeleteIntegration.Title",
				"Integrations.Confirmation.DeleteIntegration.Statement",
				"Integrations.Confirmation.DeleteIntegration.Question",
				(result) =>
				{
					// An EHR integration has its mappings cleared on the server before it is deleted.
					if (model.Template.IntegrationKind == IntegrationKindModel.EHR)
					{
						// For an EHR integration, the dialog result is passed on without the yes
						// check below.
						this.DeleteIntegrationAfterConfirmation(result, model);
						return;
					}

					// The result arrives as an object. It is null when the dialog closed without
					// an answer, and only an explicit true deletes.
					if (result != null && (bool)result == true)
					{
						this.IsBusy = true;
						// The delete is started without a fault callback.
						AlarmManagementFacade.Instance.DeleteIntegration(model.Id, null)
							.ContinueWith(
								task =>
								{
									// On failure, only IsBusy is cleared. The list and the shared
									// view fields keep the integration.
									if (task.IsFaulted)
									{
										this.IsBusy = false;
										return;
									}

									this.IsBusy = false;

									// These lines need to be before the RemoveIntegrationsEvent otherwise it is not fast enough.
									Views.Views.DeviceName = string.Empty;
									Views.Views.ClinkAppConfigFilePath = string.Empty;
									Views.Views.HelpRelayTitle = null;
									Views.Views.HelpRelayContent = null;

									// The data contract is built before the model leaves the
									// collection, and IntegrationRemovedEvent is published only
									// after the removal.
									var dataContract = Ascom.Unite.Presentation.Facades.Converters.IntegrationConverter.ConvertAlarmManagement(model);

									this.integrationCollection.Remove(model);

									this.eventAggregator.GetEvent<IntegrationRemovedEvent>().Publish(dataContract);

									this.IntegrationKinds.View.MoveCurrentToFirst();

									this.ServiceFaultInfoHandler.RemoveFault(AddIntegrationLicenseValidationFault);
									this.ServiceFaultInfoHandler.RemoveFault(BuildIntegrationLicenseValidationFault);
									this.ServiceFaultInfoHandler.RemoveFault("UnknownException");
								},
								TaskScheduler.FromCurrentSynchronizationContext())
							.ContinueWith(completed => this.IsBusy = false, TaskScheduler.FromCurrentSynchronizationContext());
					}
				});
		}

		/// <summary>
		/// Determines whether this instance [can tear down integration] the specified organization.
		/// </summary>
		/// <param name="organization">The organization.</param>
		private bool CanTearDownIntegration(OrganizationGuiModel organization)
		{
			// Tearing down needs an organization, a selected integration, and organization edit
			// mode.
			return organization != null && this.SelectedIntegration != null && this.IsEditingOrganizations;
		}

		/// <summary>
		/// Finds the organization of the selected integration that matches the specified unit.
		/// </summary>
		/// <param name="unit">The unit.</param>
		/// <returns>The matching organization, or <see langword="null"/>.</returns>
		private OrganizationModel FindIntegrationOrganization(OrganizationGuiModel unit)
		{
			// SingleOrDefault returns null when no organization has the unit's Id, and throws when
			// more than one does.
			return this.SelectedIntegration.Organizations.SingleOrDefault(item => item.Id == unit.Id);
		}

		private void EditLocationConditions()
		{
			this.IsEditingLocationConditions = true;

			// The free license count is total minus allocated. For example, 50 total and 32
			// allocated leave 18.
			this.LicensesLeft = this.CurrentLicense.TotalLocations - this.CurrentLicense.AllocatedLocations;

			// Update currentLocationAllocationCount with latest lincense count.
			this.currentLocationAllocationCount = GetCurrentLicenseAllocationCount();
		}

		private bool CanSaveLocationConditions()
		{
			// Saving is offered while the conditions are being edited and there is at least one
			// location row.
			return this.SelectedIntegration != null
			       && this.SelectedIntegrationOrganization != null
			       && this.IsEditingLocationConditions
			       && this.locationsWithConditionCollection.Any();
		}

		private void SaveLocationConditions()
		{
			CommonDialogHelpers.ShowConfirmationDialog(
				this.resourceManager,
				"Integrations.Confirmation.SaveLocationConditions.Title",
				"Integrations.Confirmation.SaveLocationConditions.Statement",
				"Integrations.Confirmation.SaveLocationConditions.Question",
				(result) =>
				{
					if (result != null && (bool)result == true)
					{
						// Edit mode ends before the rebuild call, so the screen leaves editing
						// even if the rebuild fails.
						this.IsBusy = true;

						this.IsEditingLocationConditions = false;

						// Only locations that carry a condition and whose primary organization is
						// the selected organization are sent. Each condition is converted for the
						// rebuild of the selected integration.
						AlarmManagementFacade.Instance.RebuildIntegrationByUpdateLocationConditions(
								this.locationsWithConditionCollection
									.Where(item => item.Condition != null
									               && item.PrimaryOrganizationId == this.selectedIntegrationOrganization.Id)
									.Select(item => LocationConditionGuiConverter.Convert(item.Condition)),
								this.SelectedIntegration.Id,
								exception =>
								{
									// A rebuild fault is recorded as an error under the rebuild
									// key, and false is returned to the facade.
									this.ServiceFaultInfoHandler.AddFault(
										UnhandledRebuildIntegrationFault,
										new ServiceFaultInfo(
											ServiceFaultKind.Error,
											this.resourceManager.GetStringSafe(
												"IntegrationsViewModel_RebuildIntegration_UnhandledFault")));
									return false;
								})
							.ContinueWith(
								integrationTask =>
								{
									// IsBusy is cleared on both success and failure. Any exception
									// on the task is read and logged here.
									this.IsBusy = false;

									var ex = integrationTask.Exception;
									if (ex != null)
									{
										Logger.FacadeCategory.Error(ex, "The task for updating location conditions rebuilded the integration with an exception.");
									}
								},
								TaskScheduler.FromCurrentSynchronizationContext());
					}
				});
		}
	}
}
