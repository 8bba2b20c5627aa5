using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;

namespace Ascom.Unite.Presentation.Facades
{
    /// <summary>
    /// Shared error-dialog and exception-classification members for facades. The Check... members
    /// return information, and the docs for CheckForKnownExceptions say it returns null when the
    /// exception is not known. The Handle... members return a bool, so callers can use them
    /// directly as the error callback that other facades accept. The Get... members build the
    /// dialog text without showing anything.
    /// </summary>
    public interface IFacadeBase
    {
        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="exceptionInformation"></param>
        void ShowModalDialog(FacadeExceptionInformation exceptionInformation);

        /// <summary>
        /// Displays a modal dialog specific to unknown errors
        /// </summary>
        /// <param name="operationName">The Name of the operation where the error occured</param>
        void ShowUnknownErrorModalDialog(string operationName);

        /// <summary>
        /// Displays a modal dialog specific to unknown errors
        /// </summary>
        /// <param name="exceptionOrServiceFaultName">The Name of exception/service fault</param>
        /// <param name="operationName">The Name of the operation where the error occured</param>
        void ShowUnknownErrorModalDialog(string exceptionOrServiceFaultName, string operationName);

        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="statementId">The message to display's resource id</param>
        /// <param name="titleId">The title of the message to display's resource id</param>
        /// <param name="iconType">The icon type to be displayed alongside the message to display</param>
        void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType);

        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="statementId">The message to display's resource id</param>
        /// <param name="titleId">The title of the message to display's resource id</param>
        /// <param name="iconType">The icon type to be displayed alongside the message to display</param>
        /// <param name="details">Additional information about the alert to be appended to the statement message to be displayed</param>
        void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, string details);

        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="statementId">The message to display's resource id</param>
        /// <param name="titleId">The title of the message to display's resource id</param>
        /// <param name="iconType">The icon type to be displayed alongside the message to display</param>
        /// /// <param name="isImportant">Determines weather or not the dialog contains important information that MUST be read prior to continue due to criticality of the data</param>
        void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, bool isImportant);

        /// <summary>
        /// Displays a modal dialog
        /// </summary>
        /// <param name="statementId">The message to display's resource id</param>
        /// <param name="titleId">The title of the message to display's resource id</param>
        /// <param name="iconType">The icon type to be displayed alongside the message to display</param>
        /// <param name="details">Additional information about the alert to be appended to the statement message to be displayed</param>
        /// <param name="isImportant">Determines weather or not the dialog contains important information that MUST be read prior to continue due to criticality of the data</param>
        void ShowModalDialog(string statementId, string titleId, ModalDialogIconType iconType, string details, bool isImportant);

        /// <summary>
        /// Takes delegates instead of strings, so the statement, title and details are produced by
        /// the caller's functions and not looked up from resource ids.
        /// </summary>
        void ShowModalDialog(Func<string> statementMethod, Func<string> titleMethod, ModalDialogIconType iconType, Func<string> detailsMethod, bool isImportant);

        /// <summary>
        /// Displays a modal error dialog to the user indicating the operation failed unexpectedly
        /// </summary>
        /// <param name="exception">The exception to check for known exceptions</param>
        /// <returns>The facade exception information. Returns null if no known exception was found.</returns>
        FacadeExceptionInformation CheckForKnownExceptions(Exception exception);

        /// <summary>
        /// Displays a modal error dialog to the user indicating the operation failed due to a known service fault
        /// </summary>
        /// <param name="serviceFault">The service fault to check for known exceptions</param>
        FacadeExceptionInformation CheckForKnownServiceFaults(ServiceFault serviceFault);

        /// <summary>
        /// Handles known unite exceptions by displaying a modal dialog indicating the operation failed due to a known problem in Unite.
        /// </summary>
        /// <param name="exception">The Exception to check for known exceptions</param>
        /// <returns>Boolean indicating whether a known exception was found.</returns>
        bool HandleKnownExceptions(Exception exception);

        /// <summary>
        /// Handles known and unknown unite exceptions by displaying a modal dialog which differentiates between known and unknown errors
        /// </summary>
        /// <param name="exception">The Exception to check for known exceptions</param>
        /// <param name="operationName">The name of the opereration</param>
        /// <returns>Boolean indicating whether a known exception was found or not.</returns>
        bool HandleKnownAndUnknownExceptions(Exception exception, string operationName);

        /// <summary>
        /// Handles unknown unite exceptions by displaying a modal dialog which specifies the operation failed unexpectedly
        /// </summary>
        /// <param name="exception">The Exception to check for unknown exceptions</param>
        /// <param name="operationName">The name of the opereration</param>
        /// <returns>Boolean indicating whether a unknown exception was found or not.</returns>
        bool HandleUnknownExceptions(Exception exception, string operationName);

        /// <summary>
        /// Handles known unite service faults by displaying a modal dialog indicating the operation failed due to a known problem in Unite.
        /// </summary>
        /// <param name="serviceFault">The service fault to check for a known exceptions</param>
        bool HandleKnownServiceFaults(ServiceFault serviceFault);

        /// <summary>
        /// Handles known and unknown unite exceptions by displaying a modal dialog which differentiates between known and unknown errors
        /// </summary>
        /// <param name="serviceFault">The service fault to check for known exceptions</param>
        /// <param name="operationName">The name of the opereration</param>
        bool HandleKnownAndUnknownServiceFaults(ServiceFault serviceFault, string operationName);

        /// <summary>
        /// /// Handles unknown unite exceptions by displaying a modal dialog which specifies the operation failed unexpectedly
        /// </summary>
        /// <param name="serviceFault">The service fault to check for known exceptions</param>
        /// <param name="operationName">The name of the opereration</param>
        bool HandleUnknownServiceFaults(ServiceFault serviceFault, string operationName);

        /// <summary>
        /// Gets the statement for a facade exception
        /// </summary>
        /// <param name="facadeExceptionInformation">The exception information for determining the statement</param>
        string GetFacadeExceptionStatement(FacadeExceptionInformation facadeExceptionInformation);

        /// <summary>
        /// Gets the title for a facade exception
        /// </summary>
        /// <param name="facadeExceptionInformation">The exception information for determining the statement</param>
        string GetFacadeExceptionTitle(FacadeExceptionInformation facadeExceptionInformation);

        /// <summary>
        /// Gets the statement for an unknown error exception
        /// </summary>
        /// <param name="operationName">The operation name of where the unknown error occured</param>
        string GetUnknownErrorStatement(string operationName);

        /// <summary>
        /// Gets the statement for an unknown error exception
        /// </summary>
        /// <param name="exceptionOrServiceFaultName">The name of the exception/service fault</param>
        /// <param name="operationName">The operation name of where the unknown error occured</param>
        string GetUnknownErrorStatement(string exceptionOrServiceFaultName, string operationName);

        /// <summary>
        /// Gets the title for an unknown error exception
        /// </summary>
        string GetUnknownErrorTitle();
    }
}
