/*
 * Exercises CacheFacade's organization cache against an in-memory server and a loopback pub/sub,
 * both installed as the static facade instances. Each test picks a site and reads through
 * cache.Organizations. It then changes the server's list or publishes a notification, and checks
 * what the cache serves and whether it kept the same instances. FetchAllCalls counts only full
 * fetches, which tells a cached read from a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Xunit;

namespace Part005.Tests
{
    /// <summary>
    /// The organization cache of CacheFacade, filled through SystemSetupFacade and kept live by pub/sub.
    /// </summary>
    public class DataCacheTests
    {
        private readonly Server server = new Server();
        private readonly LoopbackPubSub pubSub = new LoopbackPubSub();
        private readonly CacheFacade cache;

        /// <summary>
        /// xUnit builds a new class instance for each test, so every test installs its own server
        /// and pub/sub and gets a fresh cache created after both are set.
        /// </summary>
        public DataCacheTests()
        {
            SystemSetupFacade.Instance = server;
            PublishSubscribeFacade.Instance = pubSub;
            cache = new CacheFacade();
        }

        [Fact]
        public async Task FillsFromTheFacadeOnceAndServesTheSecondReadFromTheCache()
        {
            cache.CurrentSite = new SiteModel { Id = 1 };

            var first = await cache.Organizations.GetUnits();
            var unit = await cache.Organizations.GetOrganization(2);

            // GetUnits gives only Ward A, the one organization of Unit kind. GetOrganization(2)
            // returns that same object, and one fetch serves both reads.
            Assert.Equal(new[] { "Ward A" }, first.Select(o => o.Name));
            Assert.Same(first[0], unit);
            Assert.Equal(1, server.FetchAllCalls);
        }

        [Fact]
        public async Task WithoutASiteNothingIsFetchedUntilASiteIsChosen()
        {
            // With no site chosen, GetAll is empty and the server is never asked.
            Assert.Empty(await cache.Organizations.GetAll());
            Assert.Equal(0, server.FetchAllCalls);

            cache.CurrentSite = new SiteModel { Id = 1 };
            await cache.Organizations.WaitUntilRefreshed();

            Assert.Equal(1, server.FetchAllCalls);
            // The server answers with Hospital alone, with Ward A nested inside it, yet GetAll
            // counts 2, so the cache lists nested children as entries of their own.
            Assert.Equal(2, (await cache.Organizations.GetAll()).Count());
        }

        [Fact]
        public async Task AnUpdateNotificationCopiesTheNewValuesIntoTheCachedInstance()
        {
            cache.CurrentSite = new SiteModel { Id = 1 };
            var unit = await cache.Organizations.GetOrganization(2);
            server.Organizations[1] = new OrganizationExModel { Id = 2, Name = "Ward B", Kind = OrganizationKindModel.Unit, ParentId = 1 };

            // After the update notification for id 2, the unit fetched earlier must show the new
            // name in place. FetchAllCalls staying at 1 shows that no full fetch was made for it.
            pubSub.Publish(OrganizationNotification.Updated(2, new byte[0]));

            Assert.Equal("Ward B", unit.Name);
            Assert.Equal(1, server.FetchAllCalls);
        }

        [Fact]
        public async Task AFullRefreshAddsANewUnitToItsDepartmentAndKeepsTheCachedChildren()
        {
            cache.CurrentSite = new SiteModel { Id = 1 };
            var department = await cache.Organizations.GetOrganization(1);
            var unit = await cache.Organizations.GetOrganization(2);
            server.Organizations.Add(new OrganizationExModel { Id = 3, Name = "Ward C", Kind = OrganizationKindModel.Unit, ParentId = 1 });

            pubSub.Publish(SiteNotification.OrganizationsRefreshed(1, new byte[0]));

            var added = await cache.Organizations.GetOrganization(3);
            // After the refresh, the department's children are the instance cached before and the
            // new unit appended after it.
            Assert.Equal(new[] { unit, added }, department.Organizations);
            Assert.Same(added, department.Organizations.Last());
        }

        [Fact]
        public async Task AFailedFetchIsReportedAndTheNextReadFetchesAgain()
        {
            var reports = new List<DataAccessEventKind>();
            cache.DataAccessUpdated += (sender, e) => reports.Add(e.AccessEventKind);
            cache.CurrentSite = new SiteModel { Id = 1 };
            server.Fail = true;

            await Assert.ThrowsAsync<TimeoutException>(() => cache.Organizations.GetAll());
            server.Fail = false;

            Assert.Equal(2, (await cache.Organizations.GetAll()).Count());
            // A failed read reports AccessFailed after AccessStarted, and the failure does not
            // stop the next GetAll from fetching again and completing.
            Assert.Equal("AccessStarted AccessFailed AccessStarted AccessCompleted", string.Join(" ", reports));
        }

        [Fact]
        public async Task ARefreshByIdsDropsARequestedUnitTheServerNoLongerHas()
        {
            cache.CurrentSite = new SiteModel { Id = 1 };
            await cache.Organizations.GetAll();
            // Removing index 1 drops Ward A, so asking for ids 1 and 2 returns only Hospital.
            server.Organizations.RemoveAt(1);

            await cache.Organizations.RefreshSomeWithoutRefreshEvent(1, 2);

            Assert.Null(await cache.Organizations.GetOrganization(2));
        }

        /// <summary>
        /// Keeps organizations in a flat list linked by ParentId and hands out fresh copies on
        /// every call, so changes to the list reach the cache only through a new fetch.
        /// </summary>
        private class Server : SystemSetupFacadeWeb
        {
            public List<OrganizationExModel> Organizations { get; } = new List<OrganizationExModel>
            {
                new OrganizationExModel { Id = 1, Name = "Hospital", Kind = OrganizationKindModel.Department },
                new OrganizationExModel { Id = 2, Name = "Ward A", Kind = OrganizationKindModel.Unit, ParentId = 1 },
            };

            public int FetchAllCalls { get; private set; }

            public bool Fail { get; set; }

            // No server is configured: the endpoint stays unset.
            public override string ServerUrl => null;

            public override int ServerPort => 0;

            public override Task<IEnumerable<OrganizationExModel>> GetOrganizationsEx(SiteModel site)
            {
                FetchAllCalls++;
                return Fail ? Task.FromException<IEnumerable<OrganizationExModel>>(new TimeoutException()) : Task.FromResult(Copies());
            }

            /// <summary>
            /// Single throws when no organization has the id.
            /// </summary>
            public override Task<OrganizationExModel> GetOrganizationEx(int orgId, SiteModel site)
                => Task.FromResult(Copy(Organizations.Single(o => o.Id == orgId)));

            /// <summary>
            /// Ids missing from the list are left out of the answer rather than reported.
            /// </summary>
            public override Task<IEnumerable<OrganizationExModel>> GetOrganizationsExByIds(ICollection<int> orgIds, SiteModel site)
                => Task.FromResult<IEnumerable<OrganizationExModel>>(Organizations.Where(o => orgIds.Contains(o.Id)).Select(Copy).ToList());

            // As the server answers: the parentless organizations, each with its children nested.
            private IEnumerable<OrganizationExModel> Copies()
                => Organizations.Where(o => o.ParentId == 0).Select(Copy).ToList();

            /// <summary>
            /// Builds a new object on each call and nests children recursively from the flat list,
            /// so cached objects never share references with the list.
            /// </summary>
            private OrganizationExModel Copy(OrganizationExModel o)
                => new OrganizationExModel { Id = o.Id, Name = o.Name, Kind = o.Kind, ParentId = o.ParentId, Organizations = Organizations.Where(c => c.ParentId == o.Id).Select(Copy).ToList() };
        }

    }
}
