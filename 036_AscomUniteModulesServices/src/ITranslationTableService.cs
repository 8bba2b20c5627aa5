/*
 * WCF contract for adding, deleting and reading translation tables, with each call naming its
 * target by a guid string rather than a serverId. Tables are addressed by an int id, and
 * GetTranslationTableIdList gives the ids that Get and Delete take.
 */
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Web;
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;

namespace Ascom.Unite.Modules.Services
{
    /// <summary>
    /// WCF service contract for translationtable module services
    /// </summary>
    [ServiceContract]
    public interface ITranslationTableService
    {
        /// <summary>
        /// Add and Delete declare ModuleOperationServiceFault and ModuleCommunicationServiceFault
        /// as typed faults clients may receive; the two read operations declare none.
        /// </summary>
        [OperationContract(Action = "AddTranslationTable"), FaultContract(typeof(ModuleOperationServiceFault)), FaultContract(typeof(ModuleCommunicationServiceFault)), Description("Add a Translation Table to the Interface Engine")]
        ResponseDataContract AddTranslationTable(string guid, TranslationTableDataContract translationTable);
        [OperationContract(Action = "DeleteTranslationTable"), FaultContract(typeof(ModuleOperationServiceFault)), FaultContract(typeof(ModuleCommunicationServiceFault)), Description("Delete a Translation Table from the Interface Engine")]
        ResponseDataContract DeleteTranslationTable(string guid, int id);
        [OperationContract(Action = "GetTranslationTable"), Description("Get a specified Translation Table from the Interface Engine")]
        ResponseDataContract<TranslationTableDataContract> GetTranslationTable(string guid, int id);
        /// <summary>
        /// The Action spells 'IDList' while the method spells 'IdList'; clients bind to the Action
        /// string.
        /// </summary>
        [OperationContract(Action = "GetTranslationTableIDList"), Description("Get a list of translation table Ids from the Interface Engine")]
        ResponseDataContract<int[]> GetTranslationTableIdList(string guid);
    }
}
