/*
 * Loads access-right groups for the access-right-group cache from the system setup facade, and
 * copies fields from one model to another. Every fetch goes to the server endpoint of the facade's
 * CurrentSite, so a site must be selected before any fetch. Ids travel as Guids boxed in object,
 * and each fetch wraps its models in a FetchDataResult.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Presentation.DataCache.Caches
{
    public class AccessRightGroupAccessor : IModelAccessorExtended<AccessRightGroupModel>
    {
        readonly ICacheFacade facade;

        public AccessRightGroupAccessor(ICacheFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Assigns each listed field directly without cloning it, so the target takes the source's
        /// values as they are.
        /// </summary>
        public virtual void Copy(AccessRightGroupModel from, AccessRightGroupModel to)
        {
            to.Id = from.Id;
            to.Timestamp = from.Timestamp;
            to.Name = from.Name;
            to.Kind = from.Kind;
            to.CustomGroupChildren = from.CustomGroupChildren;
            to.RoleAssociations = from.RoleAssociations;
            to.ServerEndpoint = from.ServerEndpoint;
        }
        public virtual async Task<FetchDataResult<AccessRightGroupModel>> FetchAll(System.Action<DataAccessProgressEventArgs> progressHandler)
        {
            var data = await SystemSetupFacade.Instance.GetAccessRightGroups(facade.CurrentSite.ServerEndpoint);
            // Materializes the fetched sequence into a list before wrapping it.
            return new FetchDataResult<AccessRightGroupModel>(data.ToList());
        }
        public virtual async Task<FetchDataResult<AccessRightGroupModel>> FetchOne(object id)
        {
            // id must be a boxed Guid; any other type makes the cast throw InvalidCastException.
            var data = await SystemSetupFacade.Instance.GetAccessRightGroup((System.Guid)id, facade.CurrentSite.ServerEndpoint);
            return new FetchDataResult<AccessRightGroupModel>(data.One());
        }
        /// <summary>
        /// Fetches one group per id, each call awaited before the next starts, so n ids mean n
        /// sequential requests. Results keep the order of forIds, and an empty array yields an
        /// empty result.
        /// </summary>
        public virtual async Task<FetchDataResult<AccessRightGroupModel>> FetchSome(params object[] forIds)
        {
            var result = new List<AccessRightGroupModel>();
            foreach (var id in forIds)
            {
                var item = await SystemSetupFacade.Instance.GetAccessRightGroup((System.Guid)id, facade.CurrentSite.ServerEndpoint);
                result.Add(item);
            }

            return new FetchDataResult<AccessRightGroupModel>(result);
        }

        /// <summary>
        /// Returns the Guid boxed as object, which is the form FetchOne and FetchSome cast back.
        /// </summary>
        public virtual object GetId(AccessRightGroupModel item)
        {
            return item.Id;
        }
    }
}
