/*
 * Source host with an id, a host string and a source id; ToString sits between the members, which
 * has no effect on serialization.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceHostModuleDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "host")]
        public string Host { get; set; }

        /// <summary>
        /// The label omits SourceId; for example Id 2 and Host srv give SourceHost[2] - srv.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SourceHost[{0}] - {1}", this.Id, this.Host);
        }

        [DataMember(Name = "sourceId")]
        public string SourceId { get; set; }
    }
}
