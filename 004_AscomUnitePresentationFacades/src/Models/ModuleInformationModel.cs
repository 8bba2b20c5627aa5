namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for information for view
    /// </summary>
    public class ModuleInformationModel : NotificationModel
    {
        private HardwareKindModel hardwareKind;
        private string softwareName;
        private string softwareVersion;
        private string macAddress;
        private string hostName;
        /// <summary>
        /// Uses ModuleKind directly while the neighbouring fields use types ending in Model, so
        /// both kinds of types must be mapped.
        /// </summary>
        private ModuleKind moduleKind;
        private BrandKindModel brandKind;

        /// <summary>
        /// Gets or sets the HardwareKind
        /// </summary>
        public HardwareKindModel HardwareKind
        {
            get { return hardwareKind; }
            set
            {
                // Setters notify unconditionally, so assigning the same value still makes bound
                // controls refresh.
                hardwareKind = value;
                OnPropertyChanged(() => HardwareKind);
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
        /// Gets or sets the SoftwareVersion
        /// </summary>
        public string SoftwareVersion
        {
            get { return softwareVersion; }
            set
            {
                softwareVersion = value;
                OnPropertyChanged(() => SoftwareVersion);
            }
        }

        /// <summary>
        /// Gets or sets the MacAddress
        /// </summary>
        public string MacAddress
        {
            get { return macAddress; }
            set
            {
                macAddress = value;
                OnPropertyChanged(() => MacAddress);
            }
        }

        /// <summary>
        /// Gets or sets the HostName
        /// </summary>
        public string HostName
        {
            get { return hostName; }
            set
            {
                hostName = value;
                OnPropertyChanged(() => HostName);
            }
        }

        /// <summary>
        /// Gets or sets the ModuleKind
        /// </summary>
        public ModuleKind ModuleKind
        {
            get { return moduleKind; }
            set
            {
                moduleKind = value;
                OnPropertyChanged(() => ModuleKind);
            }
        }

        /// <summary>
        /// Gets or sets the BrandKind
        /// </summary>
        public BrandKindModel BrandKind
        {
            get { return brandKind; }
            set
            {
                brandKind = value;
                OnPropertyChanged(() => BrandKind);
            }
        }
    }
}
