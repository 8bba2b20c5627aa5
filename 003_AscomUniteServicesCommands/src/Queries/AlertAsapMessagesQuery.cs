/*
 * Query holding a ref id string and two flags, one for unprocessed items only and one for a total
 * count only.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AlertAsapMessagesQuery : Query
    {
        public AlertAsapMessagesQuery() { }

        [DataMember]
        public string RefId { get; set; }

        [DataMember]
        public bool UnprocessedOnly { get; set; }

        [DataMember]
        public bool TotalCountOnly { get; set; }
    }
}
