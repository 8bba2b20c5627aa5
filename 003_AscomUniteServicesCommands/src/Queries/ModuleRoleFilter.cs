using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Represents a query filter for a module role.
    /// </summary>
    [DataContract]
    public class ModuleRoleFilter
    {
        /// <summary>
        /// Gets or sets identifiers.
        /// </summary>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }
    }
}
