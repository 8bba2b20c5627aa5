/*
 * Loads and copies organization models for the current site. FetchAll flattens the returned
 * organization trees into one list, while FetchOne and FetchSome ask the facade for specific ids;
 * those ids must be boxed ints or the casts throw. Copy overwrites the descriptive fields and,
 * only for site-kind organizations, syncs the child list by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data.Repositories;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.Data
{
    public class OrganizationAccessor : IModelAccessorExtended<OrganizationModel>
    {
        protected IUniteFacade Facade;

        public OrganizationAccessor(IUniteFacade facade)
        {
            Facade = facade;
        }

        /// <summary>
        /// Id and Kind are not copied, so the target keeps its own identity and kind.
        /// </summary>
        public virtual void Copy(OrganizationModel from, OrganizationModel to)
        {
            to.Comment = from.Comment;
            to.IsAlreadyMappedToAnotherIntegration = from.IsAlreadyMappedToAnotherIntegration;
            to.Name = from.Name;
            to.ParentId = from.ParentId;
            to.ParentName = from.ParentName;

            if (from.Kind == OrganizationKindModel.Site)
            {
                // Added children are the source's own instances, not copies. With from children
                // {5,6} and to children {6,7}, child 7 is removed and child 5 is appended.
                List <OrganizationModel> addedOrganizations = from.Organizations.Except(to.Organizations, Equality.WithId<OrganizationModel, int>(org => org.Id)).ToList();
                to.Organizations.Except(from.Organizations, Equality.WithId<OrganizationModel, int>(org => org.Id))
                .ToList().ForEach(deleted =>
                {
                    var deletedUnit = to.Organizations.First(unit => unit.Id == deleted.Id);
                    to.Organizations.Remove(deletedUnit);
                });
                addedOrganizations.ForEach(added => to.Organizations.Add(added));


                // Every child is repointed at the target's id and name, including those just added
                // from the source. This also changes those shared source instances.
                to.Organizations.ForEach(org =>
                {
                    org.ParentId = to.Id;
                    org.ParentName = to.Name;
                });
            }
        }

        public virtual async Task<FetchDataResult<OrganizationModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            var organizations = (await SystemSetupFacade.Instance.GetOrganizations(this.Facade.CurrentSite)).SelectMany(org => org.FlattenHierarchy(o => o.Organizations)).ToList();
            return new FetchDataResult<OrganizationModel>(organizations, null);
        }

        public virtual async Task<FetchDataResult<OrganizationModel>> FetchOne(object id)
        {
            var organization = (await SystemSetupFacade.Instance.GetOrganization((int)id, Facade.CurrentSite)).One();
            return new FetchDataResult<OrganizationModel>(organization, null);
        }

        public virtual async Task<FetchDataResult<OrganizationModel>> FetchSome(params object[] forIds)
        {
            // Cast<int> throws InvalidCastException if any id is not a boxed int, such as a long
            // or a string.
            var targetIds = forIds.Cast<int>().ToList();
            var organizations = await SystemSetupFacade.Instance.GetOrganizationsByIds(targetIds, Facade.CurrentSite);

            return new FetchDataResult<OrganizationModel>(organizations, null);
        }

        public virtual object GetId(OrganizationModel item)
        {
            return item.Id;
        }
    }
}
