/*
 * Loads and copies location models for the current site. FetchAll flattens each location tree
 * returned for the site into one list, and FetchSome filters that list by id instead of asking the
 * facade for each id. Copy makes the target location match the source. It replaces the site and
 * organization references with id-only stubs and recurses through child locations, so target child
 * instances are kept wherever their ids match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Assign.Data.Repositories;

namespace Ascom.Unite.Assign.Data
{
    public class LocationAccessor : IModelAccessorExtended<LocationModel>
    {
        private readonly IUniteFacade facade;

        public LocationAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        /// <summary>
        /// Child lists are synced by id. With from ids {1,2,3} and to ids {2,4}, child 4 is removed
        /// and children 1 and 3 are added as the source instances themselves. All three are then
        /// copied recursively.
        /// </summary>
        public virtual void Copy(LocationModel from, LocationModel to)
        {
            AutoMapper.Mapper.Map<LocationModel, LocationModel>(from, to);
            to.Site = from.Site == null ? null : new SiteModel { Id = from.Site.Id };
            // The list is materialized before Clear so it survives when from and to are the same
            // instance. That happens when recursing into a child that was added by reference
            // below.
            List<OrganizationModel> fromOrganizations = from.Organizations.NullAsEmpty().ToList();
            to.Organizations.Clear();
            fromOrganizations.ForEach(org => to.Organizations.Add(new OrganizationModel() { Id = org.Id }));
            to.PrimaryOrganization = from.PrimaryOrganization == null ? null : new OrganizationModel() { Id = from.PrimaryOrganization.Id };
            to.CurrentOrganization = from.CurrentOrganization == null ? null : new OrganizationModel() { Id = from.CurrentOrganization.Id };
            List<LocationModel> added = from.Locations.Except(to.Locations, Equality.WithId<LocationModel, int>(loc => loc.Id)).ToList();
            // ToList snapshots the stale children first, because removing from to.Locations while
            // enumerating it would throw.
            to.Locations.Except(from.Locations, Equality.WithId<LocationModel, int>(loc => loc.Id)).ToList().ForEach(loc => to.Locations.Remove(loc));
            added.ForEach(loc => to.Locations.Add(loc));
            foreach (var childLocation in to.Locations)
            {
                LocationModel copyLocation = from.Locations.Single(loc => loc.Id == childLocation.Id);
                this.Copy(copyLocation, childLocation);
            }
        }

        public virtual async Task<FetchDataResult<LocationModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            var locations = (await SystemSetupFacade.Instance.GetAllLocationsSmall(this.facade.CurrentSite))
                .SelectMany(loc => loc.FlattenHierarchy(child => child.Locations)).ToList();
            return new FetchDataResult<LocationModel>(locations, null);
        }

        public virtual async Task<FetchDataResult<LocationModel>> FetchOne(object id)
        {
            var location = (await SystemSetupFacade.Instance.GetLocation((int)id, facade.CurrentSite)).One();
            return new FetchDataResult<LocationModel>(location, null);
        }

        public virtual async Task<FetchDataResult<LocationModel>> FetchSome(params object[] forIds)
        {
            var allItems = (await this.FetchAll(null)).Items;
            // Ids are compared as boxed objects, so each requested id must be a boxed int to
            // match; a long 5 would not match location 5.
            var someItems = allItems.Where(item => forIds.Contains(this.GetId(item)));
            return new FetchDataResult<LocationModel>(someItems, null);
        }

        public virtual object GetId(LocationModel item)
        {
            return item.Id;
        }
    }
}
