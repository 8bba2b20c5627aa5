using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// This class provides data access for <see cref="DeviceTypeWithCategoryModel"/> objects.
    /// </summary>
    public class DeviceTypeAccessor : IModelAccessorExtended<DeviceTypeWithCategoryModel>
    {
        private readonly IUniteFacade facade;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceTypeAccessor"/> class.
        /// </summary>
        /// <param name="facade">The application's facade</param>
        public DeviceTypeAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Copies the content of one object to another object
        /// </summary>
        /// <param name="from">The object to copy from</param>
        /// <param name="to">The object to copy to</param>
        public virtual void Copy(DeviceTypeWithCategoryModel from, DeviceTypeWithCategoryModel to)
        {
            //copy basic properties
            AutoMapper.Mapper.Map<DeviceTypeWithCategoryModel, DeviceTypeWithCategoryModel>(from, to);

            // Only the category Id is kept, in a new instance, so the cached type never shares its
            // Category with the source.
            to.Category = from.Category == null ? null : new CategoryModel() { Id = from.Category.Id };
        }

        /// <summary>
        /// Fetch all device types from the database.
        /// </summary>
        /// <param name="progressHandler">An action delegate, taking a <see cref="DataAccessProgressEventArgs"/> object, to indicate progress.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceTypeWithCategoryModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceTypeWithCategoryModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // Everything is fetched in one call, with no batching and no progress reporting.
            return new FetchDataResult<DeviceTypeWithCategoryModel>(await SystemSetupFacade.Instance.GetDeviceTypeWithCategories(this.facade.CurrentSite));
        }

        /// <summary>
        /// Fetch the device type with the given id from the database.
        /// </summary>
        /// <param name="id">the identifier of the device type to fetch.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceTypeWithCategoryModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceTypeWithCategoryModel>> FetchOne(object id)
        {
            // Unlike the device address accessor, failures are not caught here and pass to the
            // caller. The id has to be a boxed int.
            return new FetchDataResult<DeviceTypeWithCategoryModel>(Seq.One<DeviceTypeWithCategoryModel>(
                            await SystemSetupFacade.Instance.GetDeviceTypeWithCategory((int)id, this.facade.CurrentSite)));

        }

        /// <summary>
        /// Fetch multiple instances from the database.
        /// </summary>
        /// <param name="forIds">The identifiers of the device types to fetch.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceTypeWithCategoryModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceTypeWithCategoryModel>> FetchSome(params object[] forIds)
        {
            // Fetches every type and filters them on the client. forIds.Contains compares boxed
            // ids with Equals, so ids of another numeric type never match.
            return new FetchDataResult<DeviceTypeWithCategoryModel>((await this.FetchAll(null)).Items.Where(
                item => forIds.Contains(this.GetId(item))));

        }

        /// <summary>
        /// Gets the <paramref name="item"/>'s identifier.
        /// </summary>
        /// <param name="item">The device type from where the identifier is to be taken</param>
        /// <returns>
        /// The value of <paramref name="item"/>'s identifier.
        /// </returns>
        public virtual object GetId(DeviceTypeWithCategoryModel item)
        {
            return item.Id;
        }
    }
}
