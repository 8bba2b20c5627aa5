/*
 * Wraps one data string for a message prototype.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MessagePrototypeDataContract
    {
        [DataMember]
        public string DataString { get; set; }
    }
}
