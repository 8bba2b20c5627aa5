/*
 * Describes a messaging group together with its members. Each member is a
 * UserOrMessagingGroupUscContract with slots for a user and for a further group, so groups can
 * nest inside groups. The class has no DataContract attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.Commands.Queries.Internal;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    public class MessagingGroupUscContract
    {
        [DataMember] public int Id { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public string CallId { get; set; }

        [DataMember] public IEnumerable<UserOrMessagingGroupUscContract> GroupMembers { get; set; }
        [DataMember] public string Ip { get; set; }
        [DataMember] public int ModuleId { get; set; }
        [DataMember] public string Prefix { get; set; }
        [DataMember] public bool DiversionMaxLevelReached { get; set; }

        [DataMember] public GroupType GroupType { get; set; }

        /// <summary>
        /// Produces a two-line summary of identity and address only, leaving out members, module
        /// and prefix; null strings print as empty text.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Id : {Id} Ip : {Ip}");
            sb.AppendLine($"Name : {Name} CallId : {CallId}");

            return sb.ToString();
        }
    }
}
