/*
 * Holds the outcome of classifying an exception or service fault: for a known error, the resource
 * keys, icon and optional details; for an unknown one, just its type name.
 */
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using System;

namespace Ascom.Unite.Presentation.Facades
{
    public class FacadeExceptionInformation
    {
        /// <summary>
        /// Leaves IsKnown false and every text field null; used for null input.
        /// </summary>
        public FacadeExceptionInformation()
        {
        }

        /// <summary>
        /// Both keyed constructors mark the result as known, and details are optional.
        /// </summary>
        public FacadeExceptionInformation(string statementId, string titleId, ModalDialogIconType iconType)
        {
            IsKnown = true;
            DialogStatementId = statementId;
            DialogTitleId = titleId;
            ModalDialogIconType = iconType;
        }

        public FacadeExceptionInformation(string statementId, string titleId, ModalDialogIconType iconType, string details)
        {
            IsKnown = true;
            DialogStatementId = statementId;
            DialogTitleId = titleId;
            ModalDialogIconType = iconType;
            DialogDetails = details;
        }

        /// <summary>
        /// Unknown result: IsKnown stays false and only the runtime type name is kept.
        /// </summary>
        public FacadeExceptionInformation(Exception exception)
        {
            ExceptionOrServiceFaultName = exception.GetType().Name;
        }

        public FacadeExceptionInformation(ServiceFault serviceFault)
        {
            ExceptionOrServiceFaultName = serviceFault.GetType().Name;
        }

        public bool IsKnown { get; set; }
        public string DialogTitleId { get; set; }
        public string DialogStatementId { get; set; }
        public string DialogDetails { get; set; }
        public ModalDialogIconType ModalDialogIconType { get; set; }
        /// <summary>
        /// Only the two unknown-result constructors set this.
        /// </summary>
        public string ExceptionOrServiceFaultName { get; private set; }
    }
}
