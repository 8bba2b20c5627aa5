/*
 * Loads RTLS badges for the facade's current site from SystemSetupFacade and hands them to a
 * repository as FetchDataResult values. FetchAll pages through every badge 500 at a time. It
 * reports each batch as a status event on the facade and to an optional progress handler. FetchOne
 * turns any failure into an empty result, while FetchSome always throws. Copy maps all fields and
 * then replaces User and Organization with stubs that carry only the Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using AutoMapper;

using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;

using Ascom.Unite.Assign.Data.Repositories;

using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.Data
{
    public class RtlsBadgeAccessor : IModelAccessorExtended<RtlsBadgeModel>
    {
        private readonly IUniteFacade facade;

        public RtlsBadgeAccessor(IUniteFacade facade)
        {
            this.facade = facade;
        }

        public virtual void Copy(RtlsBadgeModel from, RtlsBadgeModel to)
        {
            Mapper.Map<RtlsBadgeModel, RtlsBadgeModel>(from, to);

            // Each side gets a new model holding only the Id, so to never points at from's
            // UserModel or OrganizationModel object.
            to.User = from.User == null ? null : new UserModel { Id = from.User.Id };
            to.Organization = from.Organization == null ? null : new OrganizationModel { Id = from.Organization.Id };
        }

        public virtual async Task<FetchDataResult<RtlsBadgeModel>> FetchAll(Action<DataAccessProgressEventArgs> progressHandler)
        {
            // HACK!!! - Assigment service has no proper support for fetch rtls badges so wee need to read all badges
            // in batches to avoid heavy load on storage. This is very ugly!!!
            var searchState = new SearchStateModel { Index = 0, BatchCount = 500 };

            var items = new List<RtlsBadgeModel>();
            // The body runs at least once, so one search is made even when the site has no badges.
            do
            {
                this.facade.InvokeDataAccessUpdated(
                    this.facade,
                    new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Loading RTLS badges (batch: {searchState.Index} - {searchState.Index + searchState.BatchCount})"));

                // The search text is empty and paging comes from searchState alone.
                var result = await SystemSetupFacade.Instance.SearchRtlsBadges("", this.facade.CurrentSite, searchState, false);

                // The returned state replaces the local one. Its Index is what moves the loop
                // forward, and its TotalCount is what ends it.
                searchState = result.Item2;
                items.AddRange(result.Item1);

                this.facade.InvokeDataAccessUpdated(
                    this.facade,
                    new DataAccessEventArgs(DataAccessEventKind.AccessStarted, $"Finished loading RTLS badges  (batch: {searchState.Index} - {searchState.Index + searchState.BatchCount})"));

                // lastBatch is this batch's size and sofar the running total, for example
                // 500 then 1000 out of a TotalCount of 1200.
                progressHandler?.Invoke(
                    new DataAccessProgressEventArgs(
                        task: "FetchAll",
                        lastBatch: result.Item1.Count(),
                        sofar: items.Count,
                        total: searchState.TotalCount));
            }
            while (searchState.Index < searchState.TotalCount);

            return new FetchDataResult<RtlsBadgeModel>(items);
        }

        public virtual object GetId(RtlsBadgeModel item) => item.Id;

        /// <summary>
        /// The site is passed in by the caller rather than read from the facade's CurrentSite.
        /// </summary>
        public virtual async Task ActivateBadgeAssignments(WorkShiftModel workShift, SiteModel site)
        {
            await SystemSetupFacade.Instance.SetWorkshiftRtlsBadges(workShift, site);
        }

        public virtual async Task<FetchDataResult<RtlsBadgeModel>> FetchOne(object id)
        {
            try
            {
                // The id must be a boxed int. Any other type throws InvalidCastException inside
                // the try and so yields an empty result.
                var model = await SystemSetupFacade.Instance.GetRtlsBadge((int)id, this.facade.CurrentSite);

                return new FetchDataResult<RtlsBadgeModel>(Seq.One(model));
            }
            catch
            {
                // Any failure, whether a bad id or a failed lookup, gives an empty result instead
                // of an exception.
                return new FetchDataResult<RtlsBadgeModel>(Seq.None<RtlsBadgeModel>());
            }
        }

        public async Task<FetchDataResult<RtlsBadgeModel>> FetchSome(params object[] forIds)
        {
            // No good way for UAM to support only to fetch some RTLS badges...
            throw new NotImplementedException("The FetchSome method is not implemented for RTLS badges since there is no good method in UAM to support fetching only some of the badges...");
        }
    }
}
