/*
 * Wraps one server endpoint for a WPF setup screen: a bindable host, port, id, version and
 * environment snapshot, plus connection state flags and a command that backs up a database through
 * a save dialog. Setting Host trims and validates the value. It checks for spaces, URI form and
 * duplicates against names from an injected host-name function keyed by Id. Confirmed, Failed and
 * IsEditing are chained, so flipping one can reset Host to an empty string. The
 * environment-derived properties all read through one EnvironmentModel and fall back to empty text
 * or false while it is null; its setter refreshes all of them at once.
 */
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.WPF;
using Microsoft.Win32;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    /// <summary>
    /// Builds on ValidationObject: the Host setter reports problems through its ValidateCondition
    /// and ClearErrors, under the "Host" key registered in the constructor.
    /// </summary>
    public class ServerEndpointUiModel : ValidationObject
    {
        /// <summary>
        /// Readonly, so the collection instance that views bind to stays the same for the object's
        /// lifetime; callers change only its contents.
        /// </summary>
        private readonly ObservableCollection<ServerEndpointUiModel> connectedServers =
            new ObservableCollection<ServerEndpointUiModel>();
        /// <summary>
        /// For a given endpoint Id, supplies the host names to treat as taken. It is null until a
        /// constructor or the GetHostNames setter provides one, and after that it can't be
        /// replaced.
        /// </summary>
        private Func<int, IEnumerable<string>> getHostNamesFunc;
        private int id;
        private string host;
        private int port;
        private string softwareVersion;
        private EnvironmentModel environment;
        /// <summary>
        /// Starts true while isEditing starts false, which matches the Confirmed setter's rule that
        /// IsEditing is the opposite of Confirmed.
        /// </summary>
        private bool confirmed = true;
        private bool connected;
        private bool failed;
        private Exception failedException;
        private bool isEditing;
        /// <summary>
        /// Starts true, so a new endpoint shows as busy until something sets IsBusy to false.
        /// </summary>
        private bool isBusy = true;
        private int progress;
        private string licensingInformation;

        public ServerEndpointUiModel()
        {
            // Registers an empty message list under "Host" before any validation runs, so the key
            // that the Host setter validates against already exists.
            ValidationErrors.Add("Host", new ObservableCollection<string>());
            BackupCommand = new DelegateCommand(BackupDatabase);
        }

        /// <summary>
        /// Precondition: getHostNames must be non-null; otherwise ArgumentNullException is thrown
        /// before the function is stored.
        /// </summary>
        public ServerEndpointUiModel(Func<int, IEnumerable<string>> getHostNames) : this()
        {
            if (getHostNames == null)
            {
                throw new ArgumentNullException(nameof(getHostNames));
            }
            this.getHostNamesFunc = getHostNames;
            this.BackupCommand = new DelegateCommand(BackupDatabase);
        }

        /// <summary>
        /// Runs this(getHostNames), which in turn runs the parameterless constructor, so the "Host"
        /// error list and the host-name function exist before Host is assigned below.
        /// </summary>
        public ServerEndpointUiModel(Func<int, IEnumerable<string>> getHostNames,
            AddServerEndpointUiModel newServerEndpoint) : this(getHostNames)
        {
            // Id is set before Host because the Host setter passes the current Id to the host-name
            // function; reversing the two would check duplicates for Id 0.
            Id = newServerEndpoint.Id;
            Host = newServerEndpoint.Host;
            Port = newServerEndpoint.port;
            SoftwareVersion = newServerEndpoint.SoftwareVersion;
            // Assigned last. A false value flips IsEditing to true, while true matches the
            // starting value, so the setter leaves both flags as they are.
            Confirmed = newServerEndpoint.Confirmed;
            BackupCommand = new DelegateCommand(BackupDatabase);
        }

        public DelegateCommand BackupCommand { get; private set; }

        public string LicensingInformation
        {
            get { return licensingInformation; }
            set
            {
                licensingInformation = value;
                OnPropertyChanged(() => LicensingInformation);
            }
        }
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        public string Host
        {
            get { return host; }
            set
            {
                // Compares the raw value with the stored trimmed one, so assigning " db01 " when
                // "db01" is stored counts as a change: validation reruns, "db01" is stored again
                // and PropertyChanged still fires. The value must be non-null whenever it differs
                // from host, since Trim is called on it.
                if (host != value)
                {
                    var hostName = value.Trim();

                    // An empty or all-blank entry clears earlier Host errors instead of being
                    // validated, so blanking the field never shows an error.
                    if (hostName == string.Empty)
                    {
                        ClearErrors(() => Host);
                    }
                    else
                    {
                        // Without a host-name function the list stays empty, so the duplicate rule
                        // can't fire.
                        IEnumerable<string> hostNames = new Collection<string>();

                        if (this.IsGetHostNamesMethodSet)
                        {
                            hostNames = this.GetHostNames(this.Id);
                        }

                        ValidateHost(hostName, hostNames);
                    }

                    // The trimmed form is stored even when validation reported errors; errors
                    // don't block the assignment.
                    host = hostName;
                    OnPropertyChanged(() => Host);
                    // IsLocalhost is announced together with Host, so bindings on it re-read after
                    // each host change.
                    OnPropertyChanged(() => IsLocalhost);
                }
            }
        }

        public int Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged(() => Port);
            }
        }

        public EnvironmentModel Environment
        {
            get
            {
                return environment;
            }
            set
            {
                // Raises a change for the environment and for every property derived from it, with
                // no equality check, so bindings on those read-only wrappers refresh after each
                // new snapshot.
                environment = value;
                OnPropertyChanged(() => Environment);
                OnPropertyChanged(() => OperatingSystemName);
                OnPropertyChanged(() => OperatingSystemArchitecture);
                OnPropertyChanged(() => OperatingSystemVersion);
                OnPropertyChanged(() => CpuName);
                OnPropertyChanged(() => CpuNumberOfCores);
                OnPropertyChanged(() => CpuNumberOfLogicalProcessors);
                OnPropertyChanged(() => PhysicalMemory);
                OnPropertyChanged(() => DatabaseName);
                OnPropertyChanged(() => ServerName);
                OnPropertyChanged(() => FileName);
                OnPropertyChanged(() => InProcess);
            }
        }

        public string OperatingSystemName
        {
            get
            {
                // While no environment is loaded, this getter and the other string wrappers below
                // return an empty string rather than null, so bound text shows blank.
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.OperatingSystemName;
            }
        }

        public string OperatingSystemArchitecture
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.OperatingSystemArchitecture;
            }
        }

        public string OperatingSystemVersion
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.OperatingSystemVersion;
            }
        }

        public string CpuName
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.CpuName;
            }
        }

        public string CpuNumberOfCores
        {
            get
            {
                // Needs both the environment and its nullable core count. A count of 8 becomes "8"
                // through the invariant culture, and a missing count gives an empty string; the
                // logical processor count below works the same way.
                if (Environment != null && Environment.NumberOfCores != null)
                {
                    return Environment.NumberOfCores.Value.ToString(CultureInfo.InvariantCulture);
                }
                return string.Empty;
            }
        }
        public string CpuNumberOfLogicalProcessors
        {
            get
            {
                if (Environment != null && Environment.NumberOfLogicalProcessors != null)
                {
                    return Environment.NumberOfLogicalProcessors.Value.ToString(CultureInfo.InvariantCulture);
                }
                return string.Empty;
            }
        }
        public string PhysicalMemory
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.PhysicalMemory;
            }
        }

        public string DatabaseName
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.DatabaseName;
            }
        }

        public string ServerName
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.ServerName;
            }
        }

        public string FileName
        {
            get
            {
                if (Environment == null)
                {
                    return string.Empty;
                }
                return Environment.FileName;
            }
        }

        public bool InProcess
        {
            get
            {
                // Falls back to false when no environment is loaded.
                if (Environment == null)
                {
                    return false;
                }
                return Environment.InProcess;
            }
        }

        public bool Confirmed
        {
            get
            {
                return confirmed;
            }
            set
            {
                // Acts only on a real change. Setting Confirmed to false sets IsEditing to true;
                // setting it back to true sets IsEditing to false, which in turn clears Host.
                if (confirmed != value)
                {
                    confirmed = value;
                    OnPropertyChanged(() => Confirmed);
                    IsEditing = !value;
                }
            }
        }

        public bool Failed
        {
            get
            {
                return failed;
            }
            set
            {
                // Moves IsEditing in step with the flag: Failed = true opens editing, and Failed =
                // false ends it, which clears Host through the IsEditing setter.
                if (failed != value)
                {
                    failed = value;
                    OnPropertyChanged(() => Failed);
                    IsEditing = value;
                }
            }
        }

        public bool IsEditing
        {
            get
            {
                return isEditing;
            }
            set
            {
                if (isEditing != value)
                {
                    isEditing = value;
                    OnPropertyChanged(() => IsEditing);

                    // Leaving edit mode empties Host through its setter, unless it is already
                    // empty, and the empty-string branch there also clears the Host errors.
                    if (!isEditing)
                    {
                        Host = string.Empty;
                    }
                }
            }
        }

        public Exception FailedException
        {
            get
            {
                return failedException;
            }
            set
            {
                failedException = value;
                OnPropertyChanged(() => FailedException);
            }
        }

        public bool Connected
        {
            get
            {
                return connected;
            }
            set
            {
                // Unlike IsBusy and Progress, this setter and the other plain ones raise
                // PropertyChanged on every assignment, even when the value is unchanged.
                connected = value;
                OnPropertyChanged(() => Connected);
            }
        }

        public ObservableCollection<ServerEndpointUiModel> ConnectedServers
        {
            get
            {
                return connectedServers;
            }
        }

        public bool IsLocalhost
        {
            get
            {
                // Always true whatever Host holds, although the Host setter still raises a change
                // for it.
                return true;
            }
        }

        public string SoftwareVersion
        {
            get
            {
                return softwareVersion;
            }
            set
            {
                softwareVersion = value;
                OnPropertyChanged(() => SoftwareVersion);
            }
        }

        /// <summary>
        /// Virtual so a derived type can report an endpoint that isn't saved yet; here every
        /// instance counts as persisted.
        /// </summary>
        public virtual bool IsPersisted
        {
            get
            {
                return true;
            }
        }

        public bool IsGetHostNamesMethodSet
        {
            // Lets callers test for the function without hitting the throwing GetHostNames getter.
            get { return this.getHostNamesFunc != null; }
        }

        public Func<int, IEnumerable<string>> GetHostNames
        {
            get
            {
                // Reading before a function is set throws InvalidOperationException, so check
                // IsGetHostNamesMethodSet first, as the Host setter does.
                if (this.getHostNamesFunc == null)
                {
                    throw new InvalidOperationException("Method to be invoked has not been set.");
                }
                return this.getHostNamesFunc;
            }

            set
            {
                // Write-once: a second assignment throws. Assigning null to an unset property
                // leaves it unset, so it can still be set later.
                if (this.getHostNamesFunc != null)
                {
                    throw new InvalidOperationException("Method has already been set.");
                }
                getHostNamesFunc = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy connecting.
        /// </summary>
        /// <value><c>true</c> if this instance is busy; otherwise, <c>false</c>.</value>
        public bool IsBusy
        {
            get
            {
                return isBusy;
            }
            set
            {
                // Notifies only on an actual change, as Progress below does.
                if (value != isBusy)
                {
                    isBusy = value;
                    OnPropertyChanged(() => IsBusy);
                }
            }
        }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>The progress.</value>
        public int Progress
        {
            get
            {
                return this.progress;
            }
            set
            {
                if (this.progress != value)
                {
                    this.progress = value;
                    OnPropertyChanged(() => Progress);
                }
            }
        }

        public string ResourceString
        {
            get { return string.Empty; }
        }

        #region Helpers

        /// <summary>
        /// Runs three independent checks, each through ValidateCondition on the Host key with its
        /// own message. Because hostName arrives trimmed, the space rule catches only inner spaces,
        /// as in "db 01".
        /// </summary>
        protected void ValidateHost(string hostName, IEnumerable<string> hostNames)
        {
            ValidateCondition(() => hostName.Contains(" "), () => Host, "Host name or address can't contain spaces");

            ValidateCondition(() => !IsHostNameValidUri(hostName), () => Host,
                "Supplied host name or address is invalid.");

            ValidateCondition(() => IsHostDuplicate(hostName, hostNames), () => Host,
                "The supplied host is already present in the list of servers. Duplicates is not allowed.");
        }

        /// <summary>
        /// Accepts relative references too, so a bare name like "db01" passes; only strings that
        /// Uri can parse neither as absolute nor as relative fail.
        /// </summary>
        private static bool IsHostNameValidUri(string hostName)
        {
            Uri uriResult;

            // Scheme and server are optional, so no prefix is needed.
            return Uri.TryCreate(hostName, UriKind.RelativeOrAbsolute, out uriResult);
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality, so "DB01" and "db01" don't count as
        /// duplicates; the list entries themselves are not trimmed.
        /// </summary>
        private static bool IsHostDuplicate(string hostName, IEnumerable<string> hostNames)
        {
            return hostNames.Any(name => name == hostName);
        }

        /// <summary>
        /// Static, so it doesn't depend on which endpoint holds the command and always works
        /// through the shared DatabaseManagementFacade instance.
        /// </summary>
        private static void BackupDatabase()
        {
            var dialog = new SaveFileDialog
            {
                Filter = "Backup file (.bak)|*.bak",
                OverwritePrompt = true
            };

            // ShowDialog returns a nullable bool; cancelling (false) and null both end the method
            // without a backup.
            if ( dialog.ShowDialog() != true ) return;

            // The chosen path, which the dialog has already confirmed for overwrite, goes to the
            // facade with null as the second argument.
            DatabaseManagementFacade.Instance.BackupDatabase(dialog.FileName, null);
        }

        #endregion
    }
}
