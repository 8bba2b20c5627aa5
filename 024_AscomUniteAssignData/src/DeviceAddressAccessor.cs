using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.Data
{
    /// <summary>
    /// This class provides data access for <see cref="DeviceAddressModel"/> objects.
    /// </summary>
    public class DeviceAddressAccessor : IModelAccessorExtended<DeviceAddressModel>
    {
        /// <summary>
        /// Used for the current site and for data-access status events.
        /// </summary>
        private readonly IUniteFacade facade;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceAddressAccessor"/> class.
        /// </summary>
        /// <param name="facade">The application's facade</param>
        public DeviceAddressAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Copies the content of one object to another object
        /// </summary>
        /// <param name="from">The object to copy from</param>
        /// <param name="to">The object to copy to</param>
        public virtual void Copy(DeviceAddressModel from, DeviceAddressModel to)
        {
            //copy basic properties
            AutoMapper.Mapper.Map<DeviceAddressModel, DeviceAddressModel>(from, to);

            // A new UserModel holding only Id, IsHidden and CallId is made, so the target never
            // shares its User instance with the source.
            to.User = from.User != null ? new UserModel()
            {
                Id = from.User.Id, IsHidden = from.User.IsHidden,
                CallId = from.User.CallId
            } : null;

            // CurrentUser keeps only the Id, the only field the connection handlers use.
            to.CurrentUser = from.CurrentUser != null ? new UserModel()
            {
                Id = from.CurrentUser.Id
            } : null;
        }

        /// <summary>
        /// Fetch all device addresses from the database.
        /// </summary>
        /// <param name="progressHandler">An action delegate, taking a <see cref="DataAccessProgressEventArgs"/> object, to indicate progress.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceAddressModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceAddressModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // Paging starts at index 0 in batches of 500; the server's returned state drives the
            // next request.
            SearchStateModel ss = new SearchStateModel()
            {
                Index = 0,
                BatchCount = 500
            };

            var filters = new[]
            {
                new DeviceAddressSearchFilterModel()
                {
                    // Personal devices are included even when filtering by organization, so
                    // user-owned devices reach the cache as well.
                    ServerEndpoint = facade.CurrentSite.ServerEndpoint,
                    Converter = DeviceAddressSearchFilterModel.ConverterKind.FunctionalAndPhysical,
                    IncludePersonalDevicesWhenFilteringByOrganization = true
                }
            };

            List<DeviceAddressModel> items = new List<DeviceAddressModel>();

            // Load in batches
            do
            {
                // Batch 0 - 500 is reported first, then 500 - 1000, and so on, following the state
                // the server returns.
                facade.InvokeDataAccessUpdated(facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading device addresses (batch: {ss.Index} - {ss.Index + ss.BatchCount})"));
                var result = await SystemSetupFacade.Instance.SearchDeviceAddresses(string.Empty, ss, filters);
                // The returned state replaces ours; its Index tells the loop where the next batch
                // starts.
                ss = result.Item2;
                items.AddRange(result.Item1);
                facade.InvokeDataAccessUpdated(facade, new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Finished loading device addresses (batch: {ss.Index} - {ss.Index + ss.BatchCount})"));

                // Report on progress (if required)
                progressHandler?.Invoke(new DataAccessProgressEventArgs("FetchAll", result.Item1.Count(), items.Count, ss.TotalCount));
            }
            while (ss.Index < ss.TotalCount);

            return new FetchDataResult<DeviceAddressModel>(items);
        }

        /// <summary>
        /// Fetch the device address with the given id from the database.
        /// </summary>
        /// <param name="id">the identifier of the device address to fetch.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceAddressModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceAddressModel>> FetchOne(object id)
        {
            try
            {
                return new FetchDataResult<DeviceAddressModel>(Seq.One<DeviceAddressModel>(
                            await SystemSetupFacade.Instance.GetDeviceAddress((int)id, this.facade.CurrentSite)));
            }
            catch
            {
                // Any failure, including an id that is not an int, gives an empty result rather
                // than an exception.
                return new FetchDataResult<DeviceAddressModel>(Seq.None<DeviceAddressModel>());
            }
        }

        /// <summary>
        /// Fetch multiple instances from the database.
        /// </summary>
        /// <param name="forIds">The identifiers of the device addresses to fetch.</param>
        /// <returns>A task of <see cref="FetchDataResult{DeviceAddressModel}" />.</returns>
        public virtual async Task<FetchDataResult<DeviceAddressModel>> FetchSome(params object[] forIds)
        {
            // Every id has to be a boxed int, otherwise the cast fails once the sequence is
            // enumerated.
            var ids = forIds.Cast<int>();
            return new FetchDataResult<DeviceAddressModel>(await SystemSetupFacade.Instance.GetDeviceAddresses(ids, this.facade.CurrentSite));
        }

        /// <summary>
        /// Gets the <paramref name="item"/>'s identifier.
        /// </summary>
        /// <param name="item">The device address from where the identifier is to be taken</param>
        /// <returns>
        /// The value of <paramref name="item"/>'s identifier.
        /// </returns>
        public virtual object GetId(DeviceAddressModel item)
        {
            return item.Id;
        }
    }
}
