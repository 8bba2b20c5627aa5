/*
 * Lock state of one interface: its integer id and a locked flag, which reads false when the member
 * is absent.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class InterfaceLockDataContract
    {
        [DataMember(Name = "id")]
        public int Id { get; set; }

        [DataMember(Name = "locked")]
        public bool Locked { get; set; }
    }
}
