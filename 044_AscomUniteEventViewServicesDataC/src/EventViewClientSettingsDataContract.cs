using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Full settings package for one client, covering views, location scoping, console pairing and
    /// the lookup data it may show.
    /// </summary>
    [DataContract]
    public class EventViewClientSettingsDataContract
    {
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Without DataMember these two values are not serialized, so the receiver always gets zero
        /// for them.
        /// </summary>
        public int SpecificNumber { get; set; }
        public int NumberOfClientsInGroup { get; set; }

        [DataMember]
        public virtual ICollection<ViewDataContract> Views { get; set; }

        [DataMember]
        public ClientLocationModeEnumDataContract LocationMode { get; set; }

        [DataMember]
        public EventViewSourceTypeEnumDataContract SourceType { get; set; }

        [DataMember]
        public string PairedConsoleSourceId { get; set; }

        /// <summary>
        /// A Guid field always serializes; when no console is paired it carries Guid.Empty rather
        /// than null.
        /// </summary>
        [DataMember]
        public Guid PairedConsoleSystemId { get; set; }

        [DataMember]
        public ICollection<string> CapturedConsoleIds { get; set; }

        [DataMember]
        public ICollection<GlobalSettingsDataContract> GlobalSettings { get; set; }

        /// <summary> All possible locations for the installation & integration nodes hosting the client.  </summary>
        [DataMember]
        public ICollection<LocationDataContract> Locations { get; set; }

        /// <summary> Disabled locations for the integration nodes which host the client. </summary>
        [DataMember]
        public ICollection<int> DisabledLocations { get; set; }

        /// <summary> All possible site for the installation & integration nodes hosting the client. </summary>
        [DataMember]
        public ICollection<OrganizationDataContract> Organizations { get; set; }

        /// <summary> All possible event kinds for the installation & integration nodes hosting the client. </summary>
        [DataMember]
        public ICollection<EventKindDataContract> EventKinds { get; set; }

        /// <summary>
        /// Per-client boolean switches; see EventViewClientSettingPropertyDataContract.
        /// </summary>
        [DataMember]
        public ICollection<EventViewClientSettingPropertyDataContract> EventViewClientSettingProperties { get; set; }

        [DataMember]
        public bool EnableCallConnect { get; set; }

        /// <summary>
        /// Null means no fixed caller user is set for call connect.
        /// </summary>
        [DataMember]
        public int? FixedCallConnectCallerUserId { get; set; }

        [DataMember]
        public ICollection<string> EventGroups { get; set; }
    }
}
