/*
 * Tests the caching organization repository that UniteFacade exposes, fed by a
 * SystemSetupFacadeWeb subclass and a loopback pub/sub. The server class holds three
 * organizations: a site and two units. It counts full fetches, can be made to fail with a
 * TimeoutException, and hands out fresh copies on each call. Because of these copies, an in-place
 * update of a cached object can be told apart from a replaced one. The constructor installs the
 * server and the pub/sub as the static facade instances before each test builds its facade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Authorization;
using Ascom.Unite.Services.DataContracts.Notification;
using Xunit;

namespace Part024.Tests
{
    /// <summary>
    /// UniteFacade's repositories, filled through the 004 facades and kept live by pub/sub.
    /// </summary>
    public class RepositoryTests
    {
        private readonly Server server = new Server();
        private readonly LoopbackPubSub pubSub = new LoopbackPubSub();
        private readonly UniteFacade facade;

        public RepositoryTests()
        {
            // These are process-wide statics, so each test's constructor replaces whatever the
            // previous test left there.
            SystemSetupFacade.Instance = server;
            PublishSubscribeFacade.Instance = pubSub;
            facade = new UniteFacade { CurrentSite = new SiteModel { Id = 1 } };
        }

        [Fact]
        public async Task FillsFromTheFacadeOnceAndServesLaterReadsFromTheCache()
        {
            // GetUnits returns only the two Unit-kind organizations. GetOrganization(2) then
            // returns the same cached object rather than a new copy, and only one full fetch
            // happens in all.
            var units = await facade.Organizations.GetUnits();
            var unit = await facade.Organizations.GetOrganization(2);

            Assert.Equal(new[] { "Ward A", "Ward B" }, units.Select(o => o.Name));
            Assert.Same(units[0], unit);
            Assert.Equal(1, server.FetchAllCalls);
        }

        [Fact]
        public async Task AnUpdateNotificationRefreshesOneOrganizationInPlace()
        {
            facade.Organizations.Initialize();
            var unit = await facade.Organizations.GetOrganization(2);
            // Only the server's list changes here, so the cached unit keeps "Ward A" until a
            // refresh copies the new name into it.
            server.Organizations[1].Name = "Ward A2";

            // The update notification for id 2 reloads just that organization without a full
            // fetch, so the count stays at 1. The new name lands in the object the test already
            // holds.
            pubSub.Publish(OrganizationNotification.Updated(2, new byte[0]));
            await facade.Organizations.WaitUntilRefreshed();

            Assert.Equal("Ward A2", unit.Name);
            // The count stays at 3 because a single-item refresh updates an existing model and
            // adds nothing.
            Assert.Equal(3, facade.Organizations.Models.Count);
            Assert.Equal(1, server.FetchAllCalls);
        }

        [Fact]
        public async Task AFullRefreshAddsUpdatesAndRemovesByIdAndReportsThem()
        {
            await facade.Organizations.GetAll();
            RepositoryRefreshEventArgs<OrganizationModel> change = null;
            facade.Organizations.Refreshed += (sender, e) => change = e;
            // Removing index 2 deletes Ward B (id 3) on the server, and Ward C (id 4) is added in
            // its place.
            server.Organizations.RemoveAt(2);
            server.Organizations.Add(new OrganizationModel { Id = 4, Name = "Ward C", Kind = OrganizationKindModel.Unit, ParentId = 1 });

            await facade.Organizations.Refresh();

            // Refreshed reports id 4 as added and id 3 as deleted. Ids 1 and 2, present in both
            // fetches, count as updated even though their data is unchanged. The index ends with
            // keys 1, 2 and 4.
            Assert.Equal(new[] { 4 }, change.Added.Select(o => o.Id));
            Assert.Equal(new[] { 3 }, change.Deleted.Select(o => o.Id));
            Assert.Equal(new[] { 1, 2 }, change.Updated.Select(o => o.Id));
            Assert.Equal(new[] { 1, 2, 4 }, facade.Organizations.Index.Keys.Cast<int>().OrderBy(id => id));
        }

        [Fact]
        public async Task AFailedFetchIsReportedAndTheNextReadFetchesAgain()
        {
            var reports = new List<DataAccessEventKind>();
            facade.DataAccessUpdated += (sender, e) => reports.Add(e.AccessEventKind);
            // The failed fetch does not leave the repository loaded: once Fail is cleared, GetAll
            // fetches again and gets three. Each attempt reports Started, then Failed or
            // Completed.
            server.Fail = true;

            await Assert.ThrowsAsync<TimeoutException>(() => facade.Organizations.GetAll());
            server.Fail = false;

            Assert.Equal(3, (await facade.Organizations.GetAll()).Count());
            Assert.Equal(new List<DataAccessEventKind> { DataAccessEventKind.AccessStarted, DataAccessEventKind.AccessFailed, DataAccessEventKind.AccessStarted, DataAccessEventKind.AccessCompleted }, reports);
        }

        [Fact]
        public async Task RefreshingSomeIdsNeedsAnAccessorThatFetchesSingleModels()
        {
            // Categories has no single-model fetch, so refreshing id 5 throws ArgumentException
            // and leaves the repository unloaded.
            await Assert.ThrowsAsync<ArgumentException>(() => facade.Categories.Refresh(5));
            Assert.False(facade.Categories.IsLoaded);
        }

        [Fact]
        public async Task UnitsWithAssignRightsFollowTheOrganizationClaimsOrAStarRight()
        {
            // A plain AssignmentActivate claim limits rights to the units named by organization
            // claims, here 3. The "@*" form gives every unit, here 2 and 3; site 1 is not among
            // them.
            var wardB = new UserInfo(new[] { new Claim(AscomClaimTypes.Service, "AssignmentActivate"), new Claim(AscomClaimTypes.Organization, "3") });
            var everyUnit = new UserInfo(new[] { new Claim(AscomClaimTypes.Service, "AssignmentActivate@*") });

            Assert.Equal(new[] { 3 }, (await facade.Organizations.GetUnitsWithAssignRightsForUser(wardB)).Select(o => o.Id));
            Assert.Equal(new[] { 2, 3 }, (await facade.Organizations.GetUnitsWithAssignRightsForUser(everyUnit)).Select(o => o.Id));
            // The activation claim alone grants activation access but not updater access.
            Assert.True(wardB.HasActivationAccess && !wardB.HasUpdatorAccess);
        }

        [Fact]
        public async Task ModelsSwappedInByAnAreaReloadAreFoundByIdAndRemovedOnesAreNot()
        {
            var wardB = (await facade.Organizations.GetAll()).Where(o => o.Id == 3).ToList();
            var wardC = new OrganizationModel { Id = 4, Name = "Ward C", Kind = OrganizationKindModel.Unit, ParentId = 1 };

            // This swaps wardC in and wardB out, and Find then looks each one up by id in the
            // updated cache.
            facade.Organizations.UpdateCacheWithMultipleModels(new[] { wardC }, wardB, false);

            Assert.Same(wardC, await facade.Organizations.Find(4));
            Assert.Null(await facade.Organizations.Find(3));
        }

        private class Server : SystemSetupFacadeWeb
        {
            public List<OrganizationModel> Organizations { get; } = new List<OrganizationModel>
            {
                new OrganizationModel { Id = 1, Name = "Hospital", Kind = OrganizationKindModel.Site },
                new OrganizationModel { Id = 2, Name = "Ward A", Kind = OrganizationKindModel.Unit, ParentId = 1 },
                new OrganizationModel { Id = 3, Name = "Ward B", Kind = OrganizationKindModel.Unit, ParentId = 1 },
            };

            public int FetchAllCalls { get; private set; }

            public bool Fail { get; set; }

            public override string ServerUrl => null;

            public override int ServerPort => 0;

            public override Task<IEnumerable<OrganizationModel>> GetOrganizations(SiteModel site)
            {
                FetchAllCalls++;
                // A failing call still increments the counter, so FetchAllCalls counts attempts,
                // not successes.
                return Fail ? Task.FromException<IEnumerable<OrganizationModel>>(new TimeoutException()) : Task.FromResult(Copies());
            }

            /// <summary>
            /// Single-model reads are not counted, which lets tests tell them apart from full
            /// fetches.
            /// </summary>
            public override Task<OrganizationModel> GetOrganization(int orgId, SiteModel site)
                => Task.FromResult(Copies().Single(o => o.Id == orgId));

            /// <summary>
            /// Copies builds new objects with the four fields on every call, so changes to
            /// Organizations reach the cache only through a refresh.
            /// </summary>
            private IEnumerable<OrganizationModel> Copies()
                => Organizations.Select(o => new OrganizationModel { Id = o.Id, Name = o.Name, Kind = o.Kind, ParentId = o.ParentId }).ToList();
        }

    }
}
