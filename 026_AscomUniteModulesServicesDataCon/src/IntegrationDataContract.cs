/*
 * Pairs an integer restore type with a data string; the C# names Type and Data differ from the
 * wire names restoreType and dataString.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IntegrationDataContract
    {
        [DataMember(Name = "restoreType")]
        public int Type { get; set; }

        [DataMember(Name = "dataString")]
        public string Data { get; set; }
    }
}
