/*
 * Drives the Telligence organisation and location mapping view models through Prism events on a
 * private EventAggregator, and replaces every facade with a proxy that records each call and
 * answers it from a lambda. The constructor installs an inline synchronization context so that
 * awaited continuations run inside Publish and Execute. It also points the service locator at the
 * test's aggregator and installs default facades, and tests replace some of these before they
 * build a view model. Assertions read the view models' lists and the recorded calls' names and
 * arguments, and Dispose restores the runner's context. A final test checks SourceTopologyCache on
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Cache;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Telligence;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Microsoft.Practices.ServiceLocation;
using Prism.Events;
using Xunit;

namespace Part016.Tests
{
    // The nurse-call organisation mapping, through the view model its view binds: the integrations screen
    // publishes the picked integration and department, the view model loads the department's maps and maps
    // the picked Telligence department to it on the server. (IntegrationsViewModel holds CollectionViewSource
    // fields, which Mono cannot load.)
    public class NurseCallOrganizationMappingTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own aggregator, which
        /// reaches the view models through Locator.
        /// </summary>
        private readonly EventAggregator events = new EventAggregator();
        /// <summary>
        /// Records every facade call in the order it is made, and tests find the calls they need by
        /// MethodName.
        /// </summary>
        private readonly List<IMethodCallMessage> calls = new List<IMethodCallMessage>();
        /// <summary>
        /// Captured before the constructor replaces the context, so that Dispose can put the
        /// runner's context back.
        /// </summary>
        private readonly SynchronizationContext runnerContext = SynchronizationContext.Current;

        /// <summary>
        /// Mono has no PresentationCore. The location mapping view model only holds a field of its
        /// Visibility enum, which the path tested never sets, so an enum of that name lets it load.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            // The third argument names types that are registered as enums, here Visibility, rather
            // than as classes.
            WpfStandIns.Answer("PresentationCore", new string[0], new[] { "System.Windows.Visibility" });
        }

        public NurseCallOrganizationMappingTests()
        {
            // Without this context, continuations in the view models could resume after the
            // assertions had already run.
            SynchronizationContext.SetSynchronizationContext(new InlineContext());
            // The view models resolve IEventAggregator through ServiceLocator and so receive this
            // test's aggregator.
            ServiceLocator.SetLocatorProvider(() => new Locator(events));
            PublishSubscribeFacade.Instance = new LoopbackPubSub();
            // Every alarm-management call is answered with a completed Task.
            AlarmManagementFacade.Instance = Facade<IAlarmManagementFacade>(call => Task.CompletedTask);
            // GetOwnerById returns owner 3, and every other call returns a result for owner 3 with
            // no maps; the (object) cast gives both branches of the conditional one type.
            RelationalMappingFacade.Instance = Facade<IRelationalMappingFacade>(call => call.MethodName == "GetOwnerById"
                ? (object)Task.FromResult(new MapOwnerDataContract { Id = 3 })
                : Task.FromResult(new MapResultDataContract { MapOwner = new MapOwnerDataContract { Id = 3 }, Maps = new RelationalMapDataContract[0] }));
            // The site's modules (and with them its nurse-call organisations) don't load here: the mapping needs only the
            // maps the integrations screen hands on.
            SystemSetupFacade.Instance = Facade<ISystemSetupFacade>(call => Task.FromException<IEnumerable<ModuleModel>>(new TimeoutException()));
        }

        [Fact]
        public void A_department_picked_for_a_Telligence_integration_shows_its_maps_and_is_mapped_and_a_site_is_not_taken()
        {
            // The view model is built before anything is published, so it is already subscribed
            // when the selection arrives.
            var mapping = new TelligenceOrganizationMappingViewModel();
            var telligence = new IntegrationUiModel { Id = 7, Kind = IntegrationKindModel.Telligence, Template = new IntegrationTemplateModel { IntegrationKind = IntegrationKindModel.Telligence } };
            events.GetEvent<NurseCallSelectedIntegrationEvent>().Publish(new NurseCallSelectedIntegrationModel
            {
                SelectedIntegration = telligence,
                SelectedSite = new SiteModel { Id = 1 },
                MapOwner = new MapOwnerDataContract { Id = 3 },
                ListOfAllMaps = new List<TelligenceDeptMappingModel> { new TelligenceDeptMappingModel { AscomId = "12", RemoteId = "40", Kind = MapKind.Module } }
            });

            // The site above the departments is not taken.
            events.GetEvent<DepartmentSelectedEvent>().Publish(new OrganizationGuiModel { Id = 1, Name = "Site", Kind = OrganizationKindModel.Site, IsEnabled = true });
            // An organisation of kind Site leaves DepartmentSelected false.
            Assert.False(mapping.DepartmentSelected);

            // Department 12 matches the map whose AscomId is "12", so its single map, with
            // RemoteId "40", is listed.
            events.GetEvent<DepartmentSelectedEvent>().Publish(new OrganizationGuiModel { Id = 12, Name = "Ward 12", Kind = OrganizationKindModel.Department, IsEnabled = true });
            Assert.True(mapping.DepartmentSelected);
            Assert.Equal("40", Assert.Single(mapping.OrganizationMappings).RemoteId);

            var mapped = new List<ICollection<TelligenceDeptMappingModel>>();
            events.GetEvent<DeparmentMappedEvent>().Subscribe(mapped.Add);
            mapping.SelectedTelligenceDepartment = new TelligenceDeptMappingModel { Id = 41, RemoteName = "T-Ward" };
            // Single throws unless exactly one listed mapping is unmapped.
            mapping.SelectedMapping = mapping.OrganizationMappings.Single(map => !map.IsMapped);
            mapping.AddDeptCommand.Execute();

            var sent = calls.Single(call => call.MethodName == "AddDepartmentToNurseCallIntegration");
            // The first three arguments are department 12, integration 7, and the Telligence
            // department's Id 41 passed as a string.
            Assert.Equal(new object[] { 12, 7, "41" }, sent.Args.Take(3));
            // The mapped event carries a collection in which AscomId 12 now maps to RemoteId 41.
            Assert.Contains(Assert.Single(mapped), map => map.AscomId == "12" && map.RemoteId == "41");
        }

        // The nurse-call location mapping: the picked department's unit locations fill the flat grid, and a nurse-call
        // bed is mapped to a bed picked there.
        [Fact]
        public void A_department_picked_for_a_Telligence_integration_lists_every_unit_location_and_maps_a_bed()
        {
            // Fresh caches keep maps and topology that earlier tests cached through these static
            // instances from being reused.
            RelationalMappingCache.Instance = new RelationalMappingCache();
            SourceTopologyCache.Instance = new SourceTopologyCache();
            // GetOwnerByName returns owner 5 with the requested name, and every other call returns
            // an empty map result.
            RelationalMappingFacade.Instance = Facade<IRelationalMappingFacade>(call => call.MethodName == "GetOwnerByName"
                ? (object)Task.FromResult(new MapOwnerDataContract { Id = 5, Name = (string)call.Args[0] })
                : Task.FromResult(new MapResultDataContract { MapOwner = new MapOwnerDataContract { Id = 5 }, Maps = new RelationalMapDataContract[0] }));
            var module = new ModuleDataContract { Id = 2 };
            // Every call returns organisation 40, which matches RemoteId "40" below, with one bed
            // location (Id 400, SourceId 4) on module 2.
            SourceTopologyFacade.Instance = Facade<ISourceTopologyFacade>(call => Task.FromResult(new SourceOrganizationDataContract
            {
                Id = 40, Module = module,
                Locations = new List<SourceLocationDataContract> { new SourceLocationDataContract { Id = 400, SourceId = 4, Description = "Bed 4", Module = module, Type = SourceLocationTypeDataContract.Bed } }
            }));
            var unit = new OrganizationGuiModel { Id = 13, Name = "Unit A" };
            var room = new LocationModel { Id = 30, Name = "Room 1", Kind = LocationKindModel.Room, PrimaryOrganization = unit };
            room.Locations.Add(new LocationModel { Id = 31, Name = "Bed 1", Kind = LocationKindModel.Bed, PrimaryOrganization = unit });
            // The site's locations are Room 1, which belongs to Unit A and contains Bed 1.
            SystemSetupFacade.Instance = Facade<ISystemSetupFacade>(call => Task.FromResult<IEnumerable<LocationModel>>(new[] { room }));

            var mapping = new TelligenceLocationMappingViewModel();
            events.GetEvent<NurseCallSelectedIntegrationEvent>().Publish(new NurseCallSelectedIntegrationModel
            {
                SelectedIntegration = new IntegrationUiModel { Id = 7, Kind = IntegrationKindModel.Telligence, Template = new IntegrationTemplateModel { IntegrationKind = IntegrationKindModel.Telligence } },
                SelectedSite = new SiteModel { Id = 1 },
                MapOwner = new MapOwnerDataContract { Id = 5 },
                ListOfAllMaps = new List<TelligenceDeptMappingModel> { new TelligenceDeptMappingModel { AscomId = "12", RemoteId = "40", Kind = MapKind.Organization, Organization = new OrganizationDataContract { Id = 12 } } }
            });
            var ward = new OrganizationGuiModel { Id = 12, Name = "Ward 12", Kind = OrganizationKindModel.Department, IsEnabled = true };
            // Placing Unit A under Ward 12 is what ties the unit's room and bed to the department
            // that is picked.
            ward.Organizations.Add(unit);
            events.GetEvent<DepartmentSelectedEvent>().Publish(ward);

            // The unit row, then each of its locations followed by the locations below it.
            Assert.Equal(new[] { "Unit A", "Room 1", "Bed 1" }, mapping.UniteLocationsList.Select(row => ((LocationUiMappingModel)row.Item).Name));

            // Bed 400 is the only Telligence location listed.
            mapping.SelectedTelligenceLocation = Assert.Single(mapping.TelligenceLocationsList);
            // Index 2 is Bed 1 in the order asserted above: unit, room, then bed.
            mapping.SelectedMap = mapping.UniteLocationsList[2];
            mapping.AddLocationMapCommand.Execute();

            // The single map sent links Unite bed 31 to the Telligence location's Id 400, not to
            // its SourceId 4.
            var map = Assert.Single((IEnumerable<RelationalMapDataContract>)calls.Single(call => call.MethodName == "AddMapsByIntegrationId").Args[0]);
            Assert.Equal("31", map.AscomId);
            Assert.Equal("400", map.RemoteId);
        }

        [Fact]
        public void Department_mapping_saved_after_another_kind_of_integration_is_picked_is_taken()
        {
            RelationalMappingCache.Instance = new RelationalMappingCache();
            SourceTopologyCache.Instance = new SourceTopologyCache();
            RelationalMappingFacade.Instance = Facade<IRelationalMappingFacade>(call => call.MethodName == "GetOwnerByName"
                ? (object)Task.FromResult(new MapOwnerDataContract { Id = 5, Name = (string)call.Args[0] })
                : Task.FromResult(new MapResultDataContract { MapOwner = new MapOwnerDataContract { Id = 5 }, Maps = new RelationalMapDataContract[0] }));
            var mapping = new TelligenceLocationMappingViewModel();
            // Marks the view model as having unsaved department mapping changes.
            mapping.DataChanged = true;

            events.GetEvent<SelectedIntegrationEvent>().Publish(new IntegrationUiModel { Id = 8, Kind = IntegrationKindModel.RTLS });
            // After an RTLS integration is picked, a check published with false still reaches this
            // view model and clears DataChanged.
            events.GetEvent<CheckDataChangeInDepartmentMappingEvent>().Publish(false);
            Assert.False(mapping.DataChanged);
        }

        [Fact]
        public void All_organisations_of_a_module_are_listed_after_one_was_read_by_id()
        {
            var module = new ModuleDataContract { Id = 2 };
            // The by-id call returns organisation 40, and every other call lists organisations 40
            // and 41 of module 2.
            SourceTopologyFacade.Instance = Facade<ISourceTopologyFacade>(call => call.MethodName == "GetSourceOrganizationById"
                ? (object)Task.FromResult(new SourceOrganizationDataContract { Id = 40, Module = module })
                : Task.FromResult<IEnumerable<SourceOrganizationDataContract>>(new[] { new SourceOrganizationDataContract { Id = 40, Module = module }, new SourceOrganizationDataContract { Id = 41, Module = module } }));
            var cache = new SourceTopologyCache();

            // Reading 40 by id caches that one organisation, and the module query that follows
            // must still return both 40 and 41.
            cache.GetSourceOrganizationById(40).Wait();
            Assert.Equal(new[] { 40, 41 }, cache.GetSourceOrganizationsWithoutChildren(new[] { 2 }).Result.Select(org => org.Id));
        }

        /// <summary>
        /// Restores the context captured at construction.
        /// </summary>
        public void Dispose() => SynchronizationContext.SetSynchronizationContext(runnerContext);

        /// <summary>
        /// Builds an object implementing T that passes each call to this lambda, where the call is
        /// recorded and then answered.
        /// </summary>
        private T Facade<T>(Func<IMethodCallMessage, object> answer) => new FacadeProxy<T>(call =>
        {
            calls.Add(call);
            return answer(call);
        }).Object;

        /// <summary>Runs what is posted at once, so the view model's UI continuations run within the call.</summary>
        private sealed class InlineContext : SynchronizationContext
        {
            /// <summary>
            /// Runs the callback at once on the posting thread instead of queueing it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => d(state);
        }

        /// <summary>
        /// Answers requests for IEventAggregator only, and throws ActivationException with the
        /// type's name for anything else.
        /// </summary>
        private sealed class Locator : IServiceLocator
        {
            private readonly IEventAggregator events;

            public Locator(IEventAggregator events) => this.events = events;

            public object GetInstance(Type serviceType) => serviceType == typeof(IEventAggregator) ? events : throw new ActivationException(serviceType.Name);

            /// <summary>
            /// The key is ignored, so keyed requests resolve the same way as unkeyed ones.
            /// </summary>
            public object GetInstance(Type serviceType, string key) => GetInstance(serviceType);

            public TService GetInstance<TService>() => (TService)GetInstance(typeof(TService));

            public TService GetInstance<TService>(string key) => GetInstance<TService>();
        }
    }
}
