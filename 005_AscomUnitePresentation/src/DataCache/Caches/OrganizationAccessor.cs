using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Presentation.DataCache.Caches
{
    /// <summary>
    /// Fetches the organizations of the facade's current site.
    /// </summary>
    public class OrganizationAccessor : IModelAccessorExtended<OrganizationExModel>
    {
        readonly ICacheFacade facade;

        bool anySyncedFromAup;

        public OrganizationAccessor(ICacheFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Whether the last full fetch held an organization synchronized from AUP.
        /// </summary>
        public bool HasAnySyncedFromAup() => anySyncedFromAup;

        public virtual void Copy(OrganizationExModel from, OrganizationExModel to)
        {
            to.Id = from.Id;
            to.Timestamp = from.Timestamp;
            to.Name = from.Name;
            to.Comment = from.Comment;
            to.Kind = from.Kind;
            to.ParentId = from.ParentId;
            to.ParentName = from.ParentName;
            to.Site = from.Site;
            to.Level = from.Level;
            to.CustomKindId = from.CustomKindId;
            to.CustomKind = from.CustomKind;
            to.ExternalIdentifier = from.ExternalIdentifier;
            to.IsAlreadyMappedToAnotherIntegration = from.IsAlreadyMappedToAnotherIntegration;
            to.IsSyncedFromAup = from.IsSyncedFromAup;

            // Children are matched by id: removed ones leave, new ones join, and the others keep
            // their cached instance, which the cache updates on its own.
            var byId = Equality.WithId<OrganizationExModel, int>(org => org.Id);
            to.Organizations.Except(from.Organizations, byId).ToList().ForEach(deleted => to.Organizations.Remove(deleted));
            from.Organizations.Except(to.Organizations, byId).ToList().ForEach(added => to.Organizations.Add(added));
        }

        public virtual async Task<FetchDataResult<OrganizationExModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // The server returns the parentless organizations with their children nested; the
            // cache holds every level.
            var data = (await SystemSetupFacade.Instance.GetOrganizationsEx(facade.CurrentSite)).SelectMany(org => org.FlattenHierarchy(o => o.Organizations)).ToList();
            anySyncedFromAup = data.Any(org => org.IsSyncedFromAup);

            return new FetchDataResult<OrganizationExModel>(data);
        }

        public virtual async Task<FetchDataResult<OrganizationExModel>> FetchOne(object id)
        {
            var data = await SystemSetupFacade.Instance.GetOrganizationEx((int)id, facade.CurrentSite);

            return new FetchDataResult<OrganizationExModel>(data.One());
        }

        public virtual async Task<FetchDataResult<OrganizationExModel>> FetchSome(params object[] forIds)
        {
            var data = await SystemSetupFacade.Instance.GetOrganizationsExByIds(forIds.Cast<int>().ToList(), facade.CurrentSite);

            return new FetchDataResult<OrganizationExModel>(data.ToList());
        }

        public virtual object GetId(OrganizationExModel item)
        {
            return item.Id;
        }
    }
}
