/*
 * Declares a WCF contract with one operation that reports a rounding timer elapsing for a trigger
 * id; it also inherits GetStatus.
 */
using Ascom.Unite.Services.Authorization;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IRoundingTimerEventService : IServiceSupervision
    {
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "RoundingTimerEvent", false)]
        void RoundingTimerElapsed(int triggerId);
    }
}
