using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// nameof binds this view to the IServiceSupervision contract name.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = nameof(IServiceSupervision))]
    public interface IServiceSupervisionAsync : IServiceBase
    {
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginGetStatus(AsyncCallback callback, Object asyncState);
        /// <summary>
        /// Returns a sequence, while the sync GetStatus returns one SupervisionDataContract.
        /// </summary>
        IEnumerable<SupervisionDataContract> EndGetStatus(IAsyncResult result);
    }
}
