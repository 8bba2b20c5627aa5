/*
 * Fault that adds nothing to ServiceFault; its type alone identifies the failure.
 */
namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CommandTimeoutServiceFault : ServiceFault
    {
    }
}
