using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    /// <summary>
    /// Represents a query of module roles from data source.
    /// </summary>
    [DataContract]
    public class ModuleRoleQuery : PaginatedQuery
    {
        /// <summary>
        /// Gets or sets module role filters.
        /// </summary>
        [DataMember]
        public IEnumerable<ModuleRoleFilter> Filters { get; set; }

        /// <summary>
        /// Log form, "{ BC:n I: n F: Yes/No }".
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
