/*
 * Gives the Begin/End form of GetStatus, named with nameof to match IServiceSupervision. No other
 * async contract here extends it.
 */
using System;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = nameof(IServiceSupervision))]
    public interface IServiceSupervisionAsync : IServiceBase
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetStatus(AsyncCallback callback, Object asyncState);
        SupervisionDataContract EndGetStatus(IAsyncResult result);
    }
}
