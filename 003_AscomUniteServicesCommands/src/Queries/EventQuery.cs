/*
 * A paginated event query that combines a list of event filters with nullable flags. Each flag can
 * be left null, which is a distinct state from true or false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class EventQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<EventFilter> Filters { get; set; }

        [DataMember]
        public bool? ShowInView { get; set; }

        [DataMember]
        public bool? Dispatchable { get; set; }

        [DataMember]
        public bool? OperatorMode { get; set; }

        [DataMember]
        public bool? RunMessagingEscalation { get; set; }

        [DataMember]
        public bool? ExternalClear { get; set; }
        [DataMember]
        public bool? ShowInMapping { get; set; }

        [DataMember]
        public bool? AllowMapping { get; set; }

        /// <summary>
        /// Prints only the runtime class name via GetType, so paging, filters and flags never
        /// appear in logs.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
