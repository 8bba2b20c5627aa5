/*
 * Serializable light description of an access right group, holding its id, name and kind, plus
 * child groups of the same type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class AccessRightGroupLiteContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public AccessRightGroupKindContract Kind { get; set; }

        /// <summary>
        /// Self-referencing, so groups nest into a tree of any depth; it is null unless set.
        /// </summary>
        [DataMember]
        public IEnumerable<AccessRightGroupLiteContract> CustomGroupChildren { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
