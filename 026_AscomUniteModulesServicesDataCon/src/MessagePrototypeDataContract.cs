/*
 * Wraps a single string under the wire name dataString; it is used as the messagePrototype of
 * IntegrationEngineDataContract.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagePrototypeDataContract
    {
        [DataMember(Name = "dataString")]
        public string DataString { get; set; }
    }
}
