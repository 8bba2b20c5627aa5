/*
 * Abstract paged result with a total count, an index and a batch size, the last defaulting to
 * int.MaxValue as in PaginatedQuery.
 */
namespace Ascom.Unite.Services.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public abstract class PaginatedQueryResult : QueryResult
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int Index { get; set; }

        [DataMember]
        public int BatchCount { get; set; } = int.MaxValue;
    }
}
