/*
 * Result types for alert queries. Two paginated wrappers are typed by alert and scheduled-alert
 * contracts, one result carries a send status, and two results pair a total count with either
 * reference ids or ASAP messages.
 */
namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using Ascom.Unite.Services.Commands.DataContracts;

    [DataContract]
    public class AlertQueryResult : GenericPaginatedQueryResult<AlertContract>
    {
    }

    [DataContract]
    public class ScheduledAlertQueryResult : GenericPaginatedQueryResult<ScheduledAlertContract>
    {
    }

    public class AlertSendStatusQueryResult : QueryResult
    {
        [DataMember]
        public AlertSendStatusEnum SendStatus { get;  set; }

        /// <summary>
        /// Formats only the send status, as "{ S: value }", using the enum member name.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder()
                .Append("{ ")
                .Append($"S: {SendStatus}")
                .Append(" }");

            return sb.ToString();
        }
    }

    [DataContract]
    public class AlertRefIdsQueryResult : QueryResult
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public IEnumerable<AlertRefIdContract> RefIds { get; set; }

        /// <summary>
        /// Reports only TotalCount, so 12 gives "{ TC: 12 }". RefIds is not read here, so a null
        /// list cannot make this throw.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder()
                .Append("{ ")
                .Append($"TC: {TotalCount}")
                .Append(" }");

            return sb.ToString();
        }
    }

    [DataContract]
    public class AlertAsapMessagesQueryResult : QueryResult
    {
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public IEnumerable<AlertAsapMessageContract> AsapMessages { get; set; }

        /// <summary>
        /// Uses the same format as the reference-id result: only TotalCount appears, not the number
        /// of ASAP messages.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder()
                .Append("{ ")
                .Append($"TC: {TotalCount}")
                .Append(" }");

            return sb.ToString();
        }
    }
}
