/*
 * Serializable audit trail criteria whose ToString builds a text summary of the filter. Each
 * criterion is printed only when it is set and not empty, so an empty filter prints just the All
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AuditTrailFilter
    {
        [DataMember]
        public bool All { get; set; }

        [DataMember]
        public int InitialId { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> AuditEntities { get; set; }

        [DataMember]
        public IEnumerable<string> AuditIds { get; set; }

        [DataMember]
        public IEnumerable<string> AuditDatas { get; set; }

        [DataMember]
        public IEnumerable<string> Operations { get; set; }

        [DataMember]
        public IEnumerable<string> Usernames { get; set; }

        [DataMember]
        public IEnumerable<string> RelatedEntities { get; set; }

        [DataMember]
        public IEnumerable<string> RelatedIds { get; set; }

        [DataMember]
        public IEnumerable<Tuple<DateTime, DateTime>> BetweenDateTimes { get; set; }

        /// <summary>
        /// Every part goes through AppendLine, so each ends with a newline. For example, All=true,
        /// InitialId=0 and Ids={1,2} give "{All: True. ", then "Ids: 1,2. ", then "}".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("{");

            sb.AppendLine($"All: {All}. ");

            // InitialId values of zero or below are left out of the text.
            if (InitialId > 0)
            {
                sb.AppendLine($"InitialId: {InitialId}. ");
            }

            // The null check comes first so that an unset criterion is skipped rather than making
            // Any throw. Any and string.Join each enumerate the sequence.
            if (Ids != null && Ids.Any())
            {
                sb.AppendLine("Ids: " + string.Join(",", Ids) + ". ");
            }

            if (AuditEntities != null && AuditEntities.Any())
            {
                sb.AppendLine("AuditEntities: " + string.Join(",", AuditEntities) + ". ");
            }

            if (AuditIds != null && AuditIds.Any())
            {
                sb.AppendLine("AuditIds: " + string.Join(",", AuditIds) + ". ");
            }

            if (AuditDatas != null && AuditDatas.Any())
            {
                sb.AppendLine("AuditDatas: " + string.Join(",", AuditDatas) + ". ");
            }

            if (Operations != null && Operations.Any())
            {
                sb.AppendLine("Operations: " + string.Join(",", Operations) + ". ");
            }

            if (Usernames != null && Usernames.Any())
            {
                sb.AppendLine("Usernames: " + string.Join(",", Usernames) + ". ");
            }

            if (RelatedEntities != null && RelatedEntities.Any())
            {
                sb.AppendLine("RelatedEntities: " + string.Join(",", RelatedEntities) + ". ");
            }

            if (RelatedIds != null && RelatedIds.Any())
            {
                sb.AppendLine("RelatedIds: " + string.Join(",", RelatedIds) + ". ");
            }

            if (BetweenDateTimes != null && BetweenDateTimes.Any())
            {
                // Each pair is formatted by Tuple.ToString as "(first, second)". The separator
                // between pairs is also a comma, so pair boundaries are not marked by the
                // separator alone.
                sb.AppendLine("BetweenDateTimes: " + string.Join(",", BetweenDateTimes) + ". ");
            }

            sb.AppendLine("}");

            return sb.ToString();
        }
    }
}
