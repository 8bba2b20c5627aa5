/*
 * Bindable mapping row linking an Ascom-side id and name to a remote-side id and name, with
 * grouping values, status flags and a display clue, built on Prism's BindableBase. Most properties
 * notify on each set. The owner, organization, kind, system id, top-node flag and TreeItem are
 * plain auto-properties. TreeItem ties the row to a LocationUiMappingModel node.
 */
using Ascom.Unite.Services.DataContracts;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class TelligenceDeptMappingModel : BindableBase
    {
        private string ascomId;
        private string remoteId;
        private string ascomName;
        private string remoteName;
        private bool allowMapping;
        private int id;
        private string group;
        private int groupId;
        private bool isSkipped;
        private bool isNone;
        private string visualMappingClue;
        private bool isMapped;
        private bool showInMapping;

        /// <summary>
        /// These setters assign and notify without comparing, so PropertyChanged fires even for an
        /// unchanged value, unlike BindableBase.SetProperty.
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
        
        public string Group
        {
            get => group;
            set
            {
                group = value;
                OnPropertyChanged(() => Group);
            }
        }

        public int GroupId
        {
            get => groupId;
            set
            {
                groupId = value;
                OnPropertyChanged(() => GroupId);
            }
        }

        public bool IsSkipped
        {
            get => isSkipped;
            set
            {
                isSkipped = value;
                OnPropertyChanged(()=>IsSkipped);
            }
        }

        public bool IsNone
        {
            get => isNone;
            set
            {
                isNone = value;
                OnPropertyChanged(()=>IsNone);
            }
        }

        /// <summary>
        /// Ids are stored as strings exactly as given. Nothing here trims or validates them, unlike
        /// EventValue in LocationConditionGuiModel.
        /// </summary>
        public string AscomId
        {
            get => ascomId;
            set
            {
                ascomId = value;
                OnPropertyChanged(()=>AscomId);
            }
        }

        public string RemoteId
        {
            get => remoteId;
            set
            {
                remoteId = value;
                OnPropertyChanged(()=>RemoteId);
            }
        }

        public string AscomName
        {
            get => ascomName;
            set
            {
                ascomName = value;
                OnPropertyChanged(()=>AscomName);
            }
        }

        public string RemoteName
        {
            get => remoteName;
            set
            {
                remoteName = value;
                OnPropertyChanged(()=>RemoteName);
            }
        }

        public bool AllowMapping
        {
            get => allowMapping;
            set
            {
                allowMapping = value;
                OnPropertyChanged(()=>AllowMapping);
            }
        }

        public bool ShowInMapping
        {
            get => showInMapping;
            set
            {
                showInMapping = value;
                OnPropertyChanged(()=> ShowInMapping);
            }
        }

        /// <summary>
        /// From here through TreeItem, the properties are plain auto-properties. Reassigning them
        /// raises no PropertyChanged, so a binding shows a new value only when it re-reads the row.
        /// </summary>
        public bool IsTopNode { get; set; }

        public int NurseCallSystemId { get; set; }

        public MapKind Kind { get; set; }

        public MapOwnerDataContract Owner { get; set; }

        public OrganizationDataContract Organization { get; set; }

        /// <summary>
        /// Holds a reference to a location tree node, not a copy. Changes made through it land on
        /// that node and raise that node's own notifications.
        /// </summary>
        public LocationUiMappingModel TreeItem { get; set; }

        public string VisualMappingClue
        {
            get => visualMappingClue;
            set
            {
                visualMappingClue = value;
                OnPropertyChanged(()=> VisualMappingClue);
            }
        }

        /// <summary>
        /// IsMapped, IsSkipped, IsNone and AllowMapping are independent flags, and nothing here
        /// keeps them consistent with each other.
        /// </summary>
        public bool IsMapped
        {
            get => isMapped;
            set
            {
                isMapped = value;
                OnPropertyChanged(()=>IsMapped);
            }
        }
    }
}
