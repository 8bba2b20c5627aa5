/*
 * Extends the mini group contract with a timestamp and the ids of custom child groups, so children
 * travel as Guids instead of nested contracts; the base members Id, Name and Kind serialize ahead
 * of these two.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class AccessRightGroupLiteDataContract : AccessRightGroupMiniDataContract
    {
        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public virtual IEnumerable<Guid> CustomGroupChildrenIds { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
