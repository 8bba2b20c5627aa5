/*
 * Turns exceptions and WCF service faults raised by service calls into localized modal-dialog
 * content, and delivers it through the static ErrorOccured event that every facade instance
 * shares. CheckForKnownExceptions maps timeouts, protocol errors and FaultException<T> wrappers,
 * and hands the fault detail to CheckForKnownServiceFaults, which picks resource keys for each
 * recognized fault type. The Handle* methods flatten AggregateException and classify each error
 * through those two checks. They then show the mapped dialog, or show a generic unexpected-error
 * dialog when an operation name is supplied, or return false so the caller deals with it. License
 * validation faults also raise LicenseStatusChanged with false.
 */
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.ServiceModel;

namespace Ascom.Unite.Presentation.Facades
{
    public abstract class FacadeBase
    {
        /// <summary>
        /// Every statement, title, detail and button text is looked up here through the
        /// GetStringSafe extension, so the ids held in FacadeExceptionInformation are resource
        /// keys, not display text.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.Presentation.Facades.Resources.LocalizationResource", System.Reflection.Assembly.GetExecutingAssembly());

        /// <summary>
        /// Static, so one set of subscribers receives dialogs from every facade instance; when
        /// nobody is subscribed, the ShowModalDialog overloads build nothing and show nothing.
        /// </summary>
        public static event EventHandler<ModalDialogContext> ErrorOccured;

        /// <summary>
        /// Raised with false when a license validation fault is handled; nothing in this class
        /// raises it with true.
        /// </summary>
        public static event EventHandler<bool> LicenseStatusChanged;

		/// <summary>
		/// Unpacks mapped information into the keyed overload, which marks the dialog as important.
		/// </summary>
		public void ShowModalDialog(FacadeExceptionInformation exceptionInformation)
		{
			ShowModalDialog(exceptionInformation.DialogStatementId, exceptionInformation.DialogTitleId, exceptionInformation.ModalDialogIconType, exceptionInformation.DialogDetails);
		}

		/// <summary>
		/// Statement and title are formatted eagerly and then passed as Func&lt;string&gt; via the
		/// string's ToString method group, so the delegate overload can be used for ready-made
		/// text; this dialog is marked important.
		/// </summary>
		public void ShowUnknownErrorModalDialog(string operationName)
        {
            var statement = GetUnknownErrorStatement(operationName);
            var title = GetUnknownErrorTitle();
            ShowModalDialog(statement.ToString, title.ToString, ModalDialogIconType.Error, null, true);
        }

		/// <summary>
		/// Like the single-argument form, but the text includes the exception or fault type name
		/// and the dialog is marked not important; the Handle* methods use this version.
		/// </summary>
		public void ShowUnknownErrorModalDialog(string exceptionOrServiceFaultName, string operationName)
        {
            var statement = GetUnknownErrorStatement(exceptionOrServiceFaultName, operationName);
            var title = GetUnknownErrorTitle();
            ShowModalDialog(statement.ToString, title.ToString, ModalDialogIconType.Error, null, false);
        }

        /// <summary>
        /// Returns an unknown result (IsKnown false) for null and for unrecognized exceptions;
        /// being virtual, derived facades can extend the mapping.
        /// </summary>
        public virtual FacadeExceptionInformation CheckForKnownExceptions(Exception exception)
        {
			if (exception is null)
				return new FacadeExceptionInformation();

			if (exception is TimeoutException)
				return new FacadeExceptionInformation("Facade_TimeoutException", "Facade_ErrorTitle", ModalDialogIconType.Error);

			// The protocol exception's full ToString text, including its stack trace, becomes the
			// details appended below the statement.
			if (exception is ProtocolException protocolException)
				return new FacadeExceptionInformation("Facade_ProtocolException", "Facade_ErrorTitle", ModalDialogIconType.Error, protocolException.ToString());

			var exceptionType = exception.GetType();
			// FaultException<T> is matched by its open generic definition so any detail type is
			// covered, and Detail is read by reflection because T is not known here.
			if (exceptionType.IsGenericType && exceptionType.GetGenericTypeDefinition() == typeof(FaultException<>))
			{
				// If the detail is not a ServiceFault the cast yields null, and the service-fault
				// check then returns an unknown result with no type name instead of the
				// exception's own name.
				var detail = exceptionType.GetProperty("Detail").GetValue(exception, null) as ServiceFault;
				return CheckForKnownServiceFaults(detail);
			}

			// Unknown exception: only the runtime type name is recorded, for use in the
			// unexpected-error text.
			return new FacadeExceptionInformation(exception);
		}

        /// <summary>
        /// Type checks run top to bottom and the first match returns, so a fault type deriving from
        /// one checked earlier is mapped by the earlier branch. Every known result uses the error
        /// icon; unrecognized faults give IsKnown false with the fault's type name, and null gives
        /// IsKnown false with no name.
        /// </summary>
        public virtual FacadeExceptionInformation CheckForKnownServiceFaults(ServiceFault serviceFault)
        {
			if (serviceFault is null)
				return new FacadeExceptionInformation();

			if (serviceFault is LicenseValidationServiceFault licenseValidationServiceFault)
			{
				var information = new FacadeExceptionInformation("Facade_LicenseValidationFault_Summary", "Facade_ErrorTitle", ModalDialogIconType.Error);
				// A missing site gets fixed localized detail text; every other reason is turned
				// into detail text by the fault's Localize extension.
				if (licenseValidationServiceFault.Reason == LicenseValidationStatus.SiteNotFound)
					information.DialogDetails = resourceManager.GetStringSafe("Facade_LicenseValidationFault_Details_SiteNotFound");
				else
					information.DialogDetails = licenseValidationServiceFault.Localize();

				return information;
			}
			else if (serviceFault is SecurityNegotiationServiceFault securityNegotiationServiceFault)
				return new FacadeExceptionInformation("Facade_SecurityNegotiationServiceFault", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is ModuleOperationServiceFault moduleOperationServiceFault)
			{
				// Starts with the generic module statement; the four listed statuses replace it
				// with a specific statement and add no details.
				var information = new FacadeExceptionInformation("Facade_ModuleOperationServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
				switch (moduleOperationServiceFault.OperationStatus)
				{
					case ModuleOperationStatus.ModuleUsedByOtherServer:
						information.DialogStatementId = "Facade_ModuleOperationServiceFault_OtherConnectedStatement";
						break;
					case ModuleOperationStatus.InternalErrorServerModuleNotAvailable:
						information.DialogStatementId = "Facade_ModuleOperationServiceFault_InternalErrorStatement";
						break;
					case ModuleOperationStatus.SerialNumberLimitReached:
						information.DialogStatementId = "Facade_ModuleOperationServiceFault_CapacityLimitReached";
						break;
					case ModuleOperationStatus.ItemExists:
						information.DialogStatementId = "Facade_ModuleOperationServiceFault_ItemExists";
						break;
					// Any other status keeps the generic statement and formats the status value
					// into the details, so a status without its own case still names itself in the
					// dialog.
					default:
						var detailsText = resourceManager.GetStringSafe("Facade_ModuleOperationServiceFault_Details");
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, detailsText, moduleOperationServiceFault.OperationStatus);
						break;
				}

				return information;
			}
			else if (serviceFault is ModuleCommunicationServiceFault moduleCommunicationServiceFault)
			{
				// The base statement is the same one the module operation branch uses; for the
				// five listed states only the details change, each formatted with the module's
				// Uri.
				var information = new FacadeExceptionInformation("Facade_ModuleOperationServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
				switch ((serviceFault as ModuleCommunicationServiceFault).StatusCode)
				{
					case ModuleStateDataContract.Faulted:
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_ModuleCommunicationServiceFault_Statement_Faulted"), moduleCommunicationServiceFault.Uri);
						break;
					case ModuleStateDataContract.Offline:
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_ModuleCommunicationServiceFault_Statement_Offline"), moduleCommunicationServiceFault.Uri);
						break;
					case ModuleStateDataContract.Querying:
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_ModuleCommunicationServiceFault_Statement_Querying"), moduleCommunicationServiceFault.Uri);
						break;
					case ModuleStateDataContract.SyncRequired:
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_ModuleCommunicationServiceFault_Statement_SyncRequired"), moduleCommunicationServiceFault.Uri);
						break;
					case ModuleStateDataContract.Synchronizing:
						information.DialogDetails = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_ModuleCommunicationServiceFault_Statement_Synchronizing"), moduleCommunicationServiceFault.Uri);
						break;
					// Any other state leaves the details empty and switches to the
					// communication-specific statement.
					default:
						information.DialogStatementId = "Facade_ModuleCommunicationServiceFault_Statement";
						break;
				}
				return information;
			}
			else if (serviceFault is EventManagerCommunicationServiceFault eventManagerCommunicationServiceFault)
            {
                // The statement id stays null here, and the whole message travels as details
                // formatted with the fault's address and message code.
                var details = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_EventManagerOperationServiceFault_Statement"), eventManagerCommunicationServiceFault.Address, eventManagerCommunicationServiceFault.MessageCode);
                return new FacadeExceptionInformation(null, "Facade_ErrorTitle", ModalDialogIconType.Error, details);
            }
            else if (serviceFault is DeviceAddressInUseServiceFault deviceAddressInUseSvcFault)
				return new FacadeExceptionInformation("Facade_DeleteDeviceAddress_InUseFault", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is DeviceAddressIsMainDeviceAddressForMulticastMemberServiceFault deviceAddressIsMainDeviceAddressForMulticastMemberSvcFault)
				return new FacadeExceptionInformation("Facade_DeleteDeviceAddress_IsMainDeviceForMulticastMember", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is UserExistsOnModuleServiceFault userExistsOnModuleServiceFault)
				return new FacadeExceptionInformation("Facade_UserExistsOnModuleFault", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is UsersExistsOnModuleServiceFault usersExistsOnModuleServiceFault)
				return new FacadeExceptionInformation("Facade_UsersExistsOnModuleFault", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is ModuleDeleteIntegrationExistsServiceFault moduleDeleteIntegrationExistsServiceFault)
				return new FacadeExceptionInformation("Facade_ModuleDeleteIntegrationExistsServiceFault_Statement", "Facade_DeleteModule_Title", ModalDialogIconType.Error);
			else if (serviceFault is DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault deviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault)
				return new FacadeExceptionInformation("Facade_DeviceAddressWithCategoriesDeleteDeviceAddressExistsServiceFault_Statement", "Facade_DeleteDeviceType_Title", ModalDialogIconType.Error);
			else if (serviceFault is DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault categoriesUpdateDeviceAddressExistsServiceFault)
				return new FacadeExceptionInformation("Facade_DeviceAddressWithCategoriesUpdateDeviceAddressExistsServiceFault_Statement", "Facade_UpdateDeviceType_Title", ModalDialogIconType.Error);
			else if (serviceFault is LocationInUseServiceFault locationInUseServiceFault)
			{
				// Delete and Move get their own statement and title; any other operation falls
				// back to the organization-in-use statement with the general error title.
				switch (((LocationInUseServiceFault)serviceFault).Operation)
				{
					case LocationOperation.Delete:
						return new FacadeExceptionInformation("Facade_LocationDeleteIntegrationExistsServiceFault_Statement", "Facade_DeleteLocation_Title", ModalDialogIconType.Error);
					case LocationOperation.Move:
						return new FacadeExceptionInformation("Facade_LocationMoveIntegrationExistsServiceFault_Statement", "Facade_MoveLocation_Title", ModalDialogIconType.Error);
					default:
						return new FacadeExceptionInformation("Facade_OrganizationInUseServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
				}
			}
			else if (serviceFault is InvalidUserAssignmentServiceFault invalidUserAssignmentServiceFault)
				return new FacadeExceptionInformation("Facade_InvalidUserAssignmentServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is UserAssignmentVersionFault userAssignmentVersioningFault)
				return new FacadeExceptionInformation("UserAssignmentFacade_SetAssignments_ConcurrencyStatement", "UserAssignmentFacade_SetAssignments_Title", ModalDialogIconType.Error);
			else if (serviceFault is OrganizationInUseServiceFault organizationInUseServiceFault)
				return new FacadeExceptionInformation("Facade_OrganizationInUseServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is EventManagerUnavailableFault eventManagerIntegrationServiceFault)
				return new FacadeExceptionInformation("Facade_IntegrationEventManagerServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is PluginUnavailableFault pluginIntegrationServiceFault)
				return new FacadeExceptionInformation("Facade_IntegrationPluginServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is PrefixCallIdCollisionServiceFault prefixCallIdCollisionServiceFault)
				return new FacadeExceptionInformation("Facade_UpdateUser_PrefixCallIdCollisionServiceFault", "Facade_ErrorTitle", ModalDialogIconType.Error);
			else if (serviceFault is ModifyExternalAssignmentServiceFault modifyExternalAssignmentServiceFault)
				return new FacadeExceptionInformation("Facade_ModifyExternalAssignmentServiceFault_Statement", "Facade_ErrorTitle", ModalDialogIconType.Error, modifyExternalAssignmentServiceFault.Details);
			else if (serviceFault is MapOwnerVersionFault mapOwnerVersionFault)
				return new FacadeExceptionInformation("RelationalMappingFacade_MapOwner_ConcurrencyStatement", "RelationalMappingFacade_MapOwner_Title", ModalDialogIconType.Error);
			else if (serviceFault is DeleteProhibitedServiceFault deleteProhibitedServiceFault)
			{
				var details = string.Format(CultureInfo.CurrentUICulture, resourceManager.GetStringSafe("Facade_DeleteProhibited_Statement"), deleteProhibitedServiceFault.ApplicationDescription);
				return new FacadeExceptionInformation(null, "Facade_DeleteProhibited_Title", ModalDialogIconType.Error, details);
			}
			else if (serviceFault is MessagingGroupDeleteUsedInAlertTemplateServiceFault messagingGroupDeleteUsedInAlertTemplateServiceFault)
			{
				// Template ids are comma-joined, so ids 4 and 9 give "4,9"; a null list gives an
				// empty string, so the format still receives its second argument.
				var alertTemplateIds = messagingGroupDeleteUsedInAlertTemplateServiceFault.AlertTemplateIds != null ? string.Join(",", messagingGroupDeleteUsedInAlertTemplateServiceFault.AlertTemplateIds) : string.Empty;
				var details = string.Format(CultureInfo.CurrentCulture, resourceManager.GetStringSafe("Facade_MessagingGroupDeleteUsedInAlertTemplate_Statement"), messagingGroupDeleteUsedInAlertTemplateServiceFault.MessagingGroupId, alertTemplateIds);
				return new FacadeExceptionInformation(null, "Facade_MessagingGroupDeleteUsedInAlertTemplate_Title", ModalDialogIconType.Error, details);
			}
			else
				return new FacadeExceptionInformation(serviceFault);
		}

		/// <summary>
		/// Convenience overloads: missing details become an empty string and missing importance
		/// defaults to true, and all three end in the five-argument keyed overload.
		/// </summary>
		public void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType)
        {
            ShowModalDialog(statementId, titleId, iconType, string.Empty, true);
        }

        public void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, string details)
        {
            ShowModalDialog(statementId, titleId, iconType, details, true);
        }

        public void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, bool isImportant)
        {
            ShowModalDialog(statementId, titleId, iconType, string.Empty, isImportant);
        }

        /// <summary>
        /// Keys are resolved only when ErrorOccured has a subscriber. With no details the localized
        /// statement is shown alone; if the statement key resolves to empty, the details are shown
        /// alone; otherwise the result is the statement, a blank line, then the details. For
        /// example, "Save failed." with details "Site missing" gives "Save failed." followed by two
        /// newlines and "Site missing".
        /// </summary>
        public void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, string details, bool isImportant)
        {
            if (ErrorOccured != null)
            {
                var confirmButtonText = resourceManager.GetStringSafe("Facade_OK");
                var dialogStatement = string.IsNullOrEmpty(details) ? resourceManager.GetStringSafe(statementId) : string.IsNullOrEmpty(resourceManager.GetStringSafe(statementId)) ? details : resourceManager.GetStringSafe(statementId) + Environment.NewLine + Environment.NewLine + details;
                var dialogTitle = resourceManager.GetStringSafe(titleId);
                ErrorOccured.Invoke(this, new ModalDialogContext { ConfirmButtonText = confirmButtonText, Statement = dialogStatement, Title = dialogTitle, IconType = iconType, IsImportant = isImportant });
            }
        }

        /// <summary>
        /// Variant for text that is already formatted rather than a resource key. The delegates run
        /// only when a subscriber exists, and detailsMethod may run twice, once for the emptiness
        /// test and once to append its text; a null detailsMethod means the statement is shown
        /// alone.
        /// </summary>
        public void ShowModalDialog(Func<string> statementMethod, Func<string> titleMethod, ModalDialogIconType iconType, Func<string> detailsMethod, bool isImportant)
        {
            if (ErrorOccured != null)
            {
                var confirmButtonText = resourceManager.GetStringSafe("Facade_OK");
                var dialogStatement = detailsMethod is null || string.IsNullOrEmpty(detailsMethod.Invoke()) ? statementMethod.Invoke() : statementMethod.Invoke() + Environment.NewLine + Environment.NewLine + detailsMethod.Invoke();
                var dialogTitle = titleMethod.Invoke();
                ErrorOccured.Invoke(this, new ModalDialogContext { ConfirmButtonText = confirmButtonText, Statement = dialogStatement, Title = dialogTitle, IconType = iconType, IsImportant = isImportant });
            }
        }

        /// <summary>
        /// Only mapped errors produce a dialog here, because the non-aggregate path passes a null
        /// operation name, so unknown errors come back as unhandled.
        /// </summary>
        public bool HandleKnownExceptions(Exception exception)
        {
			if (exception is AggregateException aggregateException)
				return aggregateException.InnerExceptions.Aggregate(false, (current, innerException) => current | HandleKnownExceptions(innerException));
			else
				return HandleKnownAndUnknownExceptions(exception, null);
        }

		public bool HandleKnownAndUnknownExceptions(Exception exception, string operationName)
        {
			var errorHandled = false;

			// Flattened as in HandleKnownExceptions, with the operation name passed down to each
			// inner exception.
			if (exception is AggregateException aggregateException)
				return aggregateException.InnerExceptions.Aggregate(false, (current, innerException) => current | HandleKnownAndUnknownExceptions(innerException, operationName));

			var information = CheckForKnownExceptions(exception);
			if (information.IsKnown)
			{
				// License faults raise LicenseStatusChanged and still show their dialog on this
				// path, whereas the service-fault path shows none for them.
				if (exception is FaultException<LicenseValidationServiceFault>)
					LicenseStatusChanged?.Invoke(this, false);

				ShowModalDialog(information);
				errorHandled = true;
			}
			else if (!string.IsNullOrEmpty(operationName))
			{
				ShowUnknownErrorModalDialog(information.ExceptionOrServiceFaultName, operationName);
				errorHandled = true;
			}

			return errorHandled;
		}

		/// <summary>
		/// The inverse of the known path: mapped errors, and any call without an operation name,
		/// return false with no dialog and are left to the caller.
		/// </summary>
		public bool HandleUnknownExceptions(Exception exception, string operationName)
        {
			if (exception is AggregateException aggregateException)
				return aggregateException.InnerExceptions.Aggregate(false, (current, innerException) => current | HandleUnknownExceptions(innerException, operationName));

			var exceptionInformation = CheckForKnownExceptions(exception);
			if (exceptionInformation.IsKnown || string.IsNullOrEmpty(operationName))
				return false;

			ShowUnknownErrorModalDialog(exceptionInformation.ExceptionOrServiceFaultName, operationName);

			return true;
		}

		/// <summary>
		/// Passes a null operation name, so unrecognized faults are neither shown nor counted as
		/// handled.
		/// </summary>
		public bool HandleKnownServiceFaults(ServiceFault serviceFault)
        {
            return HandleKnownAndUnknownServiceFaults(serviceFault, null);
        }

		public bool HandleKnownAndUnknownServiceFaults(ServiceFault serviceFault, string operationName)
        {
			var errorHandled = false;
			var information = CheckForKnownServiceFaults(serviceFault);
			if (information.IsKnown)
			{
				// For license faults only LicenseStatusChanged is raised and no dialog appears,
				// though the fault still counts as handled.
				if (serviceFault is LicenseValidationServiceFault)
					LicenseStatusChanged?.Invoke(this, false);
				else
					ShowModalDialog(information);

				errorHandled = true;
			}
			else if (!string.IsNullOrEmpty(operationName))
			{
				ShowUnknownErrorModalDialog(information.ExceptionOrServiceFaultName, operationName);
				errorHandled = true;
			}

			return errorHandled;
		}

		/// <summary>
		/// Returns true only after showing the generic dialog for an unrecognized fault with a
		/// named operation.
		/// </summary>
		public bool HandleUnknownServiceFaults(ServiceFault serviceFault, string operationName)
        {
			var information = CheckForKnownServiceFaults(serviceFault);
			if (information.IsKnown || string.IsNullOrEmpty(operationName))
				return false;

			ShowUnknownErrorModalDialog(information.ExceptionOrServiceFaultName, operationName);
			return true;
		}

        /// <summary>
        /// Builds the same combined text as the keyed dialog but returns empty whenever there is no
        /// statement id, even if details exist, so the event-manager mapping yields empty here.
        /// </summary>
        public string GetFacadeExceptionStatement(FacadeExceptionInformation facadeExceptionInformation)
        {
            if (!string.IsNullOrEmpty(facadeExceptionInformation.DialogStatementId))
            {
                if (!string.IsNullOrEmpty(facadeExceptionInformation.DialogDetails))
                    return resourceManager.GetStringSafe(facadeExceptionInformation.DialogStatementId) + Environment.NewLine + Environment.NewLine + facadeExceptionInformation.DialogDetails;
                else
                    return resourceManager.GetStringSafe(facadeExceptionInformation.DialogStatementId);
            }

            return string.Empty;
        }

        /// <summary>
        /// Empty when no title key is set, as for a default or unknown result.
        /// </summary>
        public string GetFacadeExceptionTitle(FacadeExceptionInformation facadeExceptionInformation)
        {
            if (!string.IsNullOrEmpty(facadeExceptionInformation.DialogTitleId))
                return resourceManager.GetStringSafe(facadeExceptionInformation.DialogTitleId);

            return string.Empty;
        }

        /// <summary>
        /// No format provider is passed, so the current culture applies; the operation name is the
        /// only format argument.
        /// </summary>
        public string GetUnknownErrorStatement(string operationName)
        {
            return string.Format(resourceManager.GetStringSafe("Facade_UnexpectedError_When_Performing_X_Statement"), operationName);
        }

        /// <summary>
        /// The type name and the operation name are passed to the format text in that order.
        /// </summary>
        public string GetUnknownErrorStatement(string exceptionOrServiceFaultName, string operationName)
        {
            return string.Format(resourceManager.GetStringSafe("Facade_UnexpectedError_X_When_Performing_Y_Statement"), exceptionOrServiceFaultName, operationName);
        }

        /// <summary>
        /// Shared by both unknown-error dialogs.
        /// </summary>
        public string GetUnknownErrorTitle()
        {
            return resourceManager.GetStringSafe("Facade_UnexpectedError_Title");
        }
    }
}
