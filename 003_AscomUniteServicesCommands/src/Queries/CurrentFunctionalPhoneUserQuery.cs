/*
 * Paged query for current functional phone users. ToString reports only batch count, index and
 * whether Filters is non-null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class CurrentFunctionalPhoneUserQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<CurrentFunctionalPhoneUserFilter> Filters { get; set; }

        public override string ToString()
        {
            return new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }").ToString();
        }
    }
}
