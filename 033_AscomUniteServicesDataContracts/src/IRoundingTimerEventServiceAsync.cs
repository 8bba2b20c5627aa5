/*
 * Gives the Begin/End form of the rounding timer contract, named to match
 * IRoundingTimerEventService. It extends no other contract, so it exposes no status operation.
 */
using System;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IRoundingTimerEventService")]
    public interface IRoundingTimerEventServiceAsync
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginRoundingTimerElapsed(int triggerId, AsyncCallback callback, Object asyncState);
        void EndRoundingTimerElapsed(IAsyncResult result);
    }
}
