/*
 * Carries optional criteria for selecting device types as a data contract, with every criterion
 * serialized and left null when unused. ToString renders only the criteria that are set, one per
 * line after an opening brace and before a closing one, so a log line shows exactly what was asked
 * for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DeviceTypeFilter
    {
        [DataMember]
        public IEnumerable<Guid> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Names { get; set; }

        [DataMember]
        public bool? VoiceCapable { get; set; }

        [DataMember]
        public bool? MessageCapable { get; set; }

        [DataMember]
        public bool? AlarmCapable { get; set; }

        [DataMember]
        public bool? SharedCapable { get; set; }

        [DataMember]
        public IEnumerable<string> Services { get; set; }

        /// <summary>
        /// Collections are printed only when non-null and non-empty, and nullable flags only when
        /// they have a value, as Yes or No. Example: Ids holding one Guid and VoiceCapable false
        /// give "{Ids : &lt;guid&gt;", a newline, "VoiceCapable : No", a newline, then "}" and a
        /// newline, because the opening brace has no line break of its own.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("{");

            if (Ids != null && Ids.Any())
            { sb.AppendLine("Ids : " + string.Join(",", Ids)); }

            if (Names != null && Names.Any())
            { sb.AppendLine("Names : " + string.Join(",", Names)); }

            if (VoiceCapable.HasValue)
            { sb.AppendLine("VoiceCapable : " + (VoiceCapable.Value ? "Yes" : "No")); }

            if (MessageCapable.HasValue)
            { sb.AppendLine("MessageCapable : " + (MessageCapable.Value ? "Yes" : "No")); }

            if (AlarmCapable.HasValue)
            { sb.AppendLine("AlarmCapable: " + (AlarmCapable.Value ? "Yes" : "No")); }

            if (SharedCapable.HasValue)
            { sb.AppendLine("SharedCapable: " + (SharedCapable.Value ? "Yes" : "No")); }

            if (Services != null && Services.Any())
            { sb.AppendLine("Services : " + string.Join(",", Services)); }

            sb.AppendLine("}");

            return sb.ToString();
        }
    }
}
