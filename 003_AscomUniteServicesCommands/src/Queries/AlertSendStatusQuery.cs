/*
 * Query holding a single alert id, which is 0 when unset.
 */
namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AlertSendStatusQuery : Query
    {
        [DataMember]
        public int AlertId { get; set; }
    }
}
