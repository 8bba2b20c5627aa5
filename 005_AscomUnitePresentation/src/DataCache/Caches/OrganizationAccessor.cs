using System;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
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
            ((TimestampModel)to).Timestamp = ((TimestampModel)from).Timestamp;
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
        }

        public virtual async Task<FetchDataResult<OrganizationExModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            var data = (await SystemSetupFacade.Instance.GetOrganizationsEx(facade.CurrentSite)).ToList();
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
