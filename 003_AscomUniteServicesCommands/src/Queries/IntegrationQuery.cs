/*
 * A paginated integration query whose shortcut constructors all funnel into the filters
 * constructor. Each shortcut wraps the ids, plus an optional kind or extended kind id, into
 * exactly one filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class IntegrationQuery : PaginatedQuery
    {
        public IntegrationQuery()
        {
        }

        /// <summary>
        /// Copies the filters into a new list, so the caller's array can change afterwards without
        /// affecting the query.
        /// </summary>
        public IntegrationQuery(params IntegrationFilter[] filters)
        {
            Filters = new List<IntegrationFilter>(filters);
        }

        public IntegrationQuery(params int[] ids)
            : this(new IntegrationFilter { Ids = ids })
        {
        }

        /// <summary>
        /// The kind becomes a one-element array next to the ids; when no ids are passed, Ids is an
        /// empty array, not null.
        /// </summary>
        public IntegrationQuery(IntegrationKindEnum kind, params int[] ids)
            : this(new IntegrationFilter { Kinds = new[] { kind }, Ids = ids })
        {
        }

        /// <summary>
        /// Same pattern as the kind overload, but with a Guid in KindExtendedIds.
        /// </summary>
        public IntegrationQuery(Guid kindExtendedId, params int[] ids)
            : this(new IntegrationFilter { KindExtendedIds = new[] { kindExtendedId }, Ids = ids })
        {
        }

        [DataMember]
        public IEnumerable<IntegrationFilter> Filters { get; set; }

        /// <summary>
        /// Reports inherited BatchCount and Index and only whether Filters is non-null.
        /// </summary>
        public override string ToString()
        {
            return new StringBuilder("{ " +
                                     $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" +
                                     " }").ToString();
        }
    }
}
