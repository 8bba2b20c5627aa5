/*
 * WCF contract that opens and closes a synchronization sequence for a server and api; BeginSync
 * returns a string in its response, while EndSync returns no payload.
 */
using System.ComponentModel;
using System.ServiceModel;
using Ascom.Unite.Modules.Services.DataContracts;

namespace Ascom.Unite.Modules.Services
{
    [ServiceContract]
    public interface ISynchronizationService
    {
        [OperationContract(Action = "BeginSync"), Description("Begin synchronization sequence")]
        ResponseDataContract<string> BeginSync(string serverId, string api);

        [OperationContract(Action = "EndSync"), Description("End synchronization sequence")]
        ResponseDataContract EndSync(string serverId, string api);
    }
}
