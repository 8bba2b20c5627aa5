/*
 * A paginated external application query that can be built from filters, Guids or names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ExternalApplicationQuery : PaginatedQuery
    {
        public ExternalApplicationQuery() { }

        /// <summary>
        /// Copies the params array into a new list, so later changes to the caller's array do not
        /// reach the query; new List throws on a null array.
        /// </summary>
        public ExternalApplicationQuery(params ExternalApplicationFilter[] filters)
        {
            Filters = new List<ExternalApplicationFilter>(filters);
        }

        /// <summary>
        /// Puts every Guid into a single filter, keeping the array itself rather than a copy.
        /// </summary>
        public ExternalApplicationQuery(params Guid[] applicationIdentifiers)
            : this(new ExternalApplicationFilter
            {
                ApplicationIdentifiers = applicationIdentifiers
            })
        {
        }

        public ExternalApplicationQuery(params string[] applicationNames)
            : this(new ExternalApplicationFilter
            {
                ApplicationNames = applicationNames
            })
        {
        }

        [DataMember]
        public IEnumerable<ExternalApplicationFilter> Filters { get; set; }
    }
}
