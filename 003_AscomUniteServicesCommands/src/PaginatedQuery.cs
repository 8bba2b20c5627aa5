/*
 * Abstract query with paging fields; BatchCount defaults to int.MaxValue and Index to 0 unless
 * set.
 */
namespace Ascom.Unite.Services.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    [KnownType(nameof(GetKnownTypes))]
    public abstract class PaginatedQuery : Query
    {
        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int BatchCount { get; set; } = int.MaxValue;

        /// <summary>
        /// Hides Query.GetKnownTypes but returns the same Query-derived list, which already
        /// includes every paginated subclass.
        /// </summary>
        public new static IEnumerable<Type> GetKnownTypes()
        {
            return KnownTypesHelper.GetKnownTypes<Query>();
        }
    }
}
