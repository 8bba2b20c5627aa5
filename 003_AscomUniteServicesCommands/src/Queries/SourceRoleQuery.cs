/*
 * Describes a request for source roles, scoped by site and organization and carrying a HasLevel
 * flag. It has its own paging fields, with BatchCount defaulting to 100. Its filters select by id,
 * module id, module IP or source id. For logging, the query prints only its paging values, while
 * each filter lists those of its sequences that hold items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SourceRoleQuery : Query
    {
        [DataMember]
        public IEnumerable<SourceRoleFilter> Filters { get; set; }

        [DataMember]
        public bool HasLevel { get; set; }

        [DataMember]
        public int SiteId { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        [DataMember]
        public int BatchCount { get; set; } = 100;

        [DataMember]
        public int Index { get; set; }

        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} " + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class SourceRoleFilter
    {
        [DataMember]
        public bool All { get; set; }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }

        [DataMember]
        public IEnumerable<string> ModuleIps { get; set; }

        [DataMember]
        public IEnumerable<int> SourceIds { get; set; }

        /// <summary>
        /// Skips null or empty lists and never prints All. For example, Ids 1,2 and SourceIds 7
        /// give "{Ids : 1,2", "SourceIds : 7" and "}", each on its own line and each ending in
        /// Environment.NewLine. Any() and string.Join each enumerate the sequence, so a lazy
        /// sequence is run twice.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("{");

            if (this.Ids != null && this.Ids.Any())
            {
                builder.AppendLine($"Ids : {string.Join(",", this.Ids)}");
            }

            if (this.ModuleIds != null && this.ModuleIds.Any())
            {
                builder.AppendLine($"ModuleIds : {string.Join(",", this.ModuleIds)}");
            }

            if (this.ModuleIps != null && this.ModuleIps.Any())
            {
                builder.AppendLine($"ModuleIps : {string.Join(",", this.ModuleIps)}");
            }

            if (this.SourceIds != null && this.SourceIds.Any())
            {
                builder.AppendLine($"SourceIds : {string.Join(",", this.SourceIds)}");
            }

            builder.AppendLine("}");

            return builder.ToString();
        }
    }
}
