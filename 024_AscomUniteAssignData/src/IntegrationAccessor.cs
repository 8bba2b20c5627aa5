/*
 * Supplies integrations with their module to the repository, loaded from the alarm-management
 * facade and limited to the current site. Copy maps a fresh model onto the cached one, and GetId
 * keys items by Id.
 */
namespace Ascom.Unite.Assign.Data
{
    using System.Linq;
    using System.Threading.Tasks;
    using Ascom.Unite.Assign.Data.Repositories;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models;

    public class IntegrationAccessor : IModelAccessor<IntegrationLiteWithModuleModel>
    {
        private readonly IUniteFacade facade;

        public IntegrationAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(IntegrationLiteWithModuleModel from, IntegrationLiteWithModuleModel to)
        {
            AutoMapper.Mapper.Map(from, to);
        }

        public virtual async Task<FetchDataResult<IntegrationLiteWithModuleModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            // The site id is read on each fetch, so a change of site is picked up on the next
            // load.
            return new FetchDataResult<IntegrationLiteWithModuleModel>(await AlarmManagementFacade.Instance.GetIntegrationsWithModuleOnly(this.facade.CurrentSite.Id));
        }

        public virtual object GetId(IntegrationLiteWithModuleModel item)
        {
            return item.Id;
        }
    }
}
