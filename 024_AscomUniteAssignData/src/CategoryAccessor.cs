/*
 * Reads the categories of the current site from SystemSetupFacade and copies category models for
 * the repository.
 */
using System.Threading.Tasks;
using AutoMapper;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using ModuleModel = Ascom.Unite.Presentation.Facades.Models.ModuleModel;
using Unit = System.ValueTuple;

namespace Ascom.Unite.Assign.Data
{
    public class CategoryAccessor : IModelAccessor<CategoryModel>
    {
        private readonly IUniteFacade facade;

        public CategoryAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(CategoryModel from, CategoryModel to)
        {
            Mapper.Map(@from, to);
            // After mapping, Module is replaced with a new ModuleModel that holds only the source
            // Id, so the target never shares the source's module instance; a null source module
            // gives null.
            to.Module = from.Module == null ? null : new ModuleModel { Id = from.Module.Id };
        }

        public virtual async Task<FetchDataResult<CategoryModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            return new FetchDataResult<CategoryModel>(await SystemSetupFacade.Instance.GetCategoriesBySite(facade.CurrentSite));
        }

        public virtual object GetId(CategoryModel item)
        {
            return item.Id;
        }
    }
}
