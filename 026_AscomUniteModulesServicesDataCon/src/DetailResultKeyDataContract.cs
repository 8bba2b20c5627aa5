/*
 * Pairs a key with an integer code; the C# name ErrorCode maps to the wire name code.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class DetailResultKeyDataContract
    {
        [DataMember(Name = "key")]
        public string Key { get; set; }

        [DataMember(Name = "code")]
        public int ErrorCode { get; set; }
    }
}
