/*
 * Wraps the keyDetail array of per-key result codes defined by DetailResultKeyDataContract.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DetailResultDataContract
    {
        [DataMember(Name = "keyDetail")]
        public DetailResultKeyDataContract[] DetailResultKey { get; set; }
    }
}
