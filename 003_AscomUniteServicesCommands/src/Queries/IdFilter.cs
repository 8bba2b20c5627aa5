using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Filter that carries only int ids.
    /// </summary>
    [DataContract]
    public class IdFilter
    {
        /// <summary>
        /// Gets or sets Ids.
        /// Either one Id or a range of Ids
        /// </summary>
        [DataMember]
        public IEnumerable<int> Ids { get; set; }
    }
}
