namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// This is a presentation model class for capability in the IP-DECT communication server.
    /// </summary>
    public class IpDectCapabilityModel : NotificationModel
    {
        /// <summary>
        /// Every setter in this class notifies on each assignment, even when the value is
        /// unchanged.
        /// </summary>
        private PbxProtocolKindModel pbxProtocol;

        /// <summary>
        /// Gets or sets the PBX protocol.
        /// </summary>
        public PbxProtocolKindModel PbxProtocol
        {
            get
            {
                return this.pbxProtocol;
            }

            set
            {
                this.pbxProtocol = value;
                this.OnPropertyChanged(() => this.PbxProtocol);
            }
        }

        private bool multicast;

        /// <summary>
        /// Gets or sets a value indicating whether multicast is required.
        /// </summary>
        public bool Multicast
        {
            get
            {
                return this.multicast;
            }

            set
            {
                this.multicast = value;
                this.OnPropertyChanged(() => this.Multicast);
            }
        }

        private bool broadcast;

        /// <summary>
        /// Gets or sets a value indicating whether broadcast is required.
        /// </summary>
        public bool Broadcast
        {
            get
            {
                return this.broadcast;
            }

            set
            {
                this.broadcast = value;
                this.OnPropertyChanged(() => this.Broadcast);
            }
        }

        private bool primary;

        /// <summary>
        /// Gets or sets a value indicating whether it is required for a primary IP server.
        /// </summary>
        public bool Primary
        {
            get
            {
                return this.primary;
            }

            set
            {
                this.primary = value;
                this.OnPropertyChanged(() => this.Primary);
            }
        }

        /// <summary>
        /// Only meaningful together with Primary. The value is kept as a free-form string and is
        /// not parsed or validated here.
        /// </summary>
        private string secondaryIpAddress;

        /// <summary>
        /// Gets or sets the IP address of the IP-DECT communication server or proxy to be used as secondary to this primary IP-DECT communication server.
        /// </summary>
        public string SecondaryIpAddress
        {
            get
            {
                return this.secondaryIpAddress;
            }

            set
            {
                this.secondaryIpAddress = value;
                this.OnPropertyChanged(() => this.SecondaryIpAddress);
            }
        }

        /// <summary>
        /// Relation of this capability to its server; stored and notified like the other
        /// properties.
        /// </summary>
        private RelationModel relation;

        /// <summary>
        /// Gets or sets the relation.
        /// </summary>
        public RelationModel Relation
        {
            get
            {
                return this.relation;
            }

            set
            {
                this.relation = value;
                this.OnPropertyChanged(() => this.Relation);
            }
        }
    }
}
