/*
 * A paginated module query holding a list of module filters.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ModuleQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<ModuleFilter> Filters { get; set; }

        /// <summary>
        /// Shows inherited BatchCount and Index and whether Filters is non-null, not how many
        /// filters there are.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
