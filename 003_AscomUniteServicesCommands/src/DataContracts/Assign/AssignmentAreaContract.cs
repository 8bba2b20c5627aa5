/*
 * Carries the full view of an assignment area for DataContract serialization. The owning
 * organization is an id-name pair, with its kind as a plain int. Teams, zones and assignment roles
 * are nested as collections. The roles use the lighter AssignmentRoleLiteContract, which is
 * declared beside the lite area contract in this namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts.Assign
{
    [DataContract]
    public class AssignmentAreaContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int MaxEscalationLevels { get; set; }

        [DataMember]
        public bool UsesAutomaticShiftStart { get; set; }

        [DataMember]
        public bool IsReadOnly { get; set; }

        [DataMember]
        public bool IsCatchNetChanged { get; set; }

        [DataMember]
        public WorkShiftStrategyV2DataContract WorkShiftStrategy { get; set; }

        [DataMember]
        public IdNameContract Organization { get; set; }

        [DataMember]
        public int OrganizationKind { get; set; }

        /// <summary>
        /// Teams appear here as a full list, whereas the lite area form reduces them to a HasTeams
        /// flag.
        /// </summary>
        [DataMember]
        public IEnumerable<TeamContract> Teams { get; set; }

        [DataMember]
        public IEnumerable<AssignmentRoleLiteContract> AssignmentRoles { get; set; }

        [DataMember]
        public IEnumerable<ZoneContract> Zones { get; set; }
    }
}
