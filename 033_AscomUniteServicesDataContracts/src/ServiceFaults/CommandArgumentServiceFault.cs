/*
 * Fault carrying a free-text Message beside the inherited handling instance id.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CommandArgumentServiceFault : ServiceFault
    {
        [DataMember]
        public string Message { get; set; }
    }
}
