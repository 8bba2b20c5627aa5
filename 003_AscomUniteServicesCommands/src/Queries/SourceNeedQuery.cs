/*
 * Describes a request for source needs filtered by module ids. It carries its own BatchCount,
 * defaulting to 100, and its own Index for paging.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SourceNeedQuery : Query
    {
        [DataMember]
        public IEnumerable<SourceNeedFilter> Filters { get; set; }

        [DataMember]
        public int BatchCount { get; set; } = 100;

        [DataMember]
        public int Index { get; set; }

        /// <summary>
        /// A fresh query prints "{ BC:100 I: 0 F: No }". F reports only whether Filters is
        /// non-null.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class SourceNeedFilter
    {
        [DataMember]
        public IEnumerable<int> ModuleIds { get; set; }
    }
}
