using System;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for origin for view
    /// </summary>
    public class ModuleModel : TimestampModel
    {
        private int id;
        private string name;
        private string softwareName;
        private Uri uri;
        private string userName;
        /// <summary>
        /// Held in memory as plain text and readable through the getter, so anything bound to
        /// Password sees the stored value.
        /// </summary>
        private string password;
        private string comment;
        private LicensingRoleModel licensingRole;
        private ModuleKind kind;
        private string populateResult;
        private SiteModel site;
        private ModuleStateKind state;
        private string ip;
        private string prefix;
        /// <summary>
        /// Stored as a raw int and not as an enum; how each number is read is left to the code that
        /// uses it.
        /// </summary>
        private int mode;
        /// <summary>
        /// The XML comment names its use when the mode forwards; this class itself neither checks
        /// nor clears the value when Mode changes.
        /// </summary>
        private string forwardingAddress;

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                // Notifies on every assignment, including an unchanged value; SetProperty from the
                // base class would notify only on a real change.
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(() => Name);
            }
        }

        /// <summary>
        /// Gets or sets the SoftwareName
        /// </summary>
        public string SoftwareName
        {
            get { return softwareName; }
            set
            {
                softwareName = value;
                OnPropertyChanged(() => SoftwareName);
            }
        }

        /// <summary>
        /// Gets or sets the Uri
        /// </summary>
        public Uri Uri
        {
            get { return uri; }
            set
            {
                // A null Uri is accepted and notified like any other value.
                uri = value;
                OnPropertyChanged(() => Uri);
            }
        }

        /// <summary>
        /// Gets or sets the Comment
        /// </summary>
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged(() => Comment);
            }
        }

        /// <summary>
        /// Gets or sets the User Name
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                OnPropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// Gets or sets the Password
        /// </summary>
        public string Password
        {
            get { return password; }
            set
            {
                password = value;
                OnPropertyChanged(() => Password);
            }
        }

        /// <summary>
        /// Gets or sets the LicensingRole
        /// </summary>
        public LicensingRoleModel LicensingRole
        {
            get { return licensingRole; }
            set
            {
                licensingRole = value;
                OnPropertyChanged(() => LicensingRole);
            }
        }

        /// <summary>
        /// Gets or sets the Kind
        /// </summary>
        public ModuleKind Kind
        {
            get { return kind; }
            set
            {
                kind = value;
                OnPropertyChanged(() => Kind);
            }
        }

        /// <summary>
        /// Gets or sets the Populate Result
        /// </summary>
        public string PopulateResult
        {
            get { return populateResult; }
            set
            {
                populateResult = value;
                OnPropertyChanged(() => PopulateResult);
            }
        }

        /// <summary>
        /// Gets or sets the Site
        /// </summary>
        public SiteModel Site
        {
            get { return site; }
            set
            {
                site = value;
                OnPropertyChanged(() => Site);
            }
        }

        /// <summary>
        /// Gets or sets the State
        /// </summary>
        public ModuleStateKind State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged(() => State);
            }
        }

        /// <summary>
        /// Gets or sets the IP
        /// </summary>
        public string Ip
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged(() => Ip);
            }
        }
        
        /// <summary>
        /// Gets or sets the Prefix
        /// </summary>
        public string Prefix
        {
            get { return prefix; }
            set
            {
                prefix = value;
                OnPropertyChanged(() => Prefix);
            }
        }

        /// <summary>
        /// Gets or sets the mode
        /// </summary>
        public int Mode
        {
            get { return mode; }
            set
            {
                mode = value;
                OnPropertyChanged(() => Mode);
            }
        }

        /// <summary>
        /// Gets or sets the forwarding address e.g. an ip address when the module modes are forward on unknown address or forward call number
        /// </summary>
        public string ForwardingAddress
        {
            get { return forwardingAddress; }
            set
            {
                forwardingAddress = value;
                OnPropertyChanged(() => ForwardingAddress);
            }
        }
    }
}
