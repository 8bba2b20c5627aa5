/*
 * Declares GetStatus, which supervised contracts inherit. Its claim attribute uses the test claim
 * type instead of the service one.
 */
using Ascom.Unite.Services.Authorization;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IServiceSupervision : IServiceBase
    {
        [OperationContract]
        [RequireClaim("urn:claim:unite/test", "Supervision", false)]
        SupervisionDataContract GetStatus();
    }
}
