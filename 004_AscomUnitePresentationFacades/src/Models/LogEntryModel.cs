/*
 * Holds one log record as a bindable object. It has fields for identity, severity, text, process
 * and thread details, and security and transaction identifiers. Every setter stores its value and
 * calls OnPropertyChanged unconditionally, and none of them checks or converts its input.
 */
using System;
using System.Linq.Expressions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Derives from NotificationModel, not TimestampModel, so the Timestamp below uses this class's
    /// own field.
    /// </summary>
    public class LogEntryModel : NotificationModel
    {
        private int id;
        /// <summary>
        /// Priority is a raw integer, and no range is enforced here.
        /// </summary>
        private int priority;
        /// <summary>
        /// EventId is nullable, so a record with no event id stays null instead of being stored as
        /// 0.
        /// </summary>
        private int? eventId;
        /// <summary>
        /// Severity is kept as free text rather than an enum, so any string is accepted.
        /// </summary>
        private string severity;
        private string title;
        /// <summary>
        /// A plain DateTime whose Kind (local, UTC or unspecified) is whatever the caller supplies,
        /// because nothing here converts it.
        /// </summary>
        private DateTime timestamp;
        private string machineName;
        private string appDomainName;
        /// <summary>
        /// ProcessId and Win32ThreadId are strings, so numeric ids arrive already formatted and are
        /// never parsed or compared as numbers.
        /// </summary>
        private string processId;
        private string processName;
        private string threadName;
        private string win32ThreadId;
        private string message;
        private string action;
        /// <summary>
        /// Parameters is stored as a single string, and any structure inside it is not interpreted
        /// by this class.
        /// </summary>
        private string parameters;
        private string securityIdentifier;
        private string transactionIdentifier;

        /// <summary>
        /// Id is the record key as supplied, and zero is accepted like any other value.
        /// </summary>
        public int Id
        {
            get => id;
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public int Priority
        {
            get => priority;
            set
            {
                priority = value;
                OnPropertyChanged(() => Priority);
            }
        }

        public int? EventId
        {
            get => eventId;
            set
            {
                eventId = value;
                OnPropertyChanged(() => EventId);
            }
        }

        public string Severity
        {
            get => severity;
            set
            {
                severity = value;
                OnPropertyChanged(() => Severity);
            }
        }

        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        public DateTime Timestamp
        {
            get => timestamp;
            set
            {
                timestamp = value;
                OnPropertyChanged(() => Timestamp);
            }
        }

        public string MachineName
        {
            get => machineName;
            set
            {
                machineName = value;
                OnPropertyChanged(() => MachineName);
            }
        }

        public string AppDomainName
        {
            get => appDomainName;
            set
            {
                appDomainName = value;
                OnPropertyChanged(() => AppDomainName);
            }
        }

        public string ProcessId
        {
            get => processId;
            set
            {
                processId = value;
                OnPropertyChanged(() => ProcessId);
            }
        }

        public string ProcessName
        {
            get => processName;
            set
            {
                processName = value;
                OnPropertyChanged(() => ProcessName);
            }
        }

        public string ThreadName
        {
            get => threadName;
            set
            {
                threadName = value;
                OnPropertyChanged(() => ThreadName);
            }
        }

        public string Win32ThreadId
        {
            get => win32ThreadId;
            set
            {
                win32ThreadId = value;
                OnPropertyChanged(() => Win32ThreadId);
            }
        }

        public string Message
        {
            get => message;
            set
            {
                message = value;
                OnPropertyChanged(() => Message);
            }
        }

        public string Action
        {
            get => action;
            set
            {
                action = value;
                OnPropertyChanged(() => Action);
            }
        }

        public string Parameters
        {
            get => parameters;
            set
            {
                parameters = value;
                OnPropertyChanged(() => Parameters);
            }
        }

        public string SecurityIdentifier
        {
            get => securityIdentifier;
            set
            {
                securityIdentifier = value;
                OnPropertyChanged(() => SecurityIdentifier);
            }
        }

        public string TransactionIdentifier
        {
            get => transactionIdentifier;
            set
            {
                transactionIdentifier = value;
                OnPropertyChanged(() => TransactionIdentifier);
            }
        }
    }
}
