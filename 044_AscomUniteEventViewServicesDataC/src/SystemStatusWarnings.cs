/*
 * Carries a list of system status warnings. Each warning has a fault id, a level, an optional
 * organization id, named parameters and a last update time that keeps its UTC offset.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class SystemStatusWarnings
    {
        [DataMember]
        public List<SystemStatusWarning> Warnings { get; set; }
    }

    [DataContract]
    public class SystemStatusWarning
    {
        /// <summary>
        /// Nullable, so a warning need not belong to an organization.
        /// </summary>
        [DataMember]
        public int? OrganizationId { get; set; }
        [DataMember]
        public int FaultId { get; set; }
        [DataMember]
        public int Level { get; set; }
        [DataMember]
        public List<StatusParam> Params { get; set; }
        [DataMember]
        public DateTimeOffset LastUpdate { get; set; }

        [DataContract]
        public class StatusParam
        {
            [DataMember]
            public string Name { get; set; }
            [DataMember]
            public string Value { get; set; }
            /// <summary>
            /// A per-parameter flag, sent with the name and value, marking whether the value is to
            /// be translated.
            /// </summary>
            [DataMember]
            public bool Translate { get; set; }
        }
    }
}
