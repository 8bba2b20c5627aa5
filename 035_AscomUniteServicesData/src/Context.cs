/*
 * Defines the Entity Framework 6 context that exposes the service's entity sets and wraps
 * SaveChanges with configuration auditing and data-link handling. A static constructor picks the
 * database initializer from the DisableMigrations app setting and creates the shared plugin table.
 * On each save, three switches can turn auditing off: the instance flag, the thread-static
 * DoNotAudit flag and the DoNotAudit app setting. Unless one of them is on, changes to audited
 * entities and their relationships become JSON audit entries, stored together as one ConfigAudit
 * row. Deleted entities that carry a data link are passed to AssertAndEffectuateDataLink before
 * the final save.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Text;
using Ascom.Unite.Services.Data.Extension.Interfaces;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.UtilityLibrary.DotNet.Extensions;
using Ascom.Unite.UtilityLibrary.EntityFramework;
using LinqKit;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Data
{
    public partial class Context : DbContext
    {
        private const string Source = "Admin";
        /// <summary>
        /// The DoNotAudit flag is kept per thread, so turning it off on one thread (as the seeder
        /// does) leaves the saves of contexts on other threads audited.
        /// </summary>
        [ThreadStatic]
        private static bool doNotAudit;
        /// <summary>
        /// Fixed at construction. The obsolete and internal constructors leave it false, so
        /// contexts made through them are audited unless another switch is set.
        /// </summary>
        private readonly bool disableAuditing;
        /// <summary>
        /// Static, not thread-static, so one dictionary is shared by every context on every thread.
        /// </summary>
        private static Dictionary<string, List<string>> propertiesWithDoNotAuditAttribute = new Dictionary<string, List<string>>();

        /// <summary>
        /// Runs once per AppDomain, before the first Context is created or any static member is
        /// used. The initializer choice cannot change afterwards without restarting the process.
        /// </summary>
        static Context()
        {
            bool value;
            // Only a value that bool.TryParse reads as true, such as "true" or "True", turns
            // migrations off. A missing setting, "false" or "1" fails this test and keeps
            // ContextInitializer.
            if (bool.TryParse(ConfigurationManager.AppSettings.Get("DisableMigrations"), out value) && value)
            {
                // A null initializer tells Entity Framework not to create or migrate the database
                // on first use.
                Database.SetInitializer<Context>(null);
            }
            else
            {
                Database.SetInitializer<Context>(new ContextInitializer());
            }

            // Created here rather than at its declaration, so the table exists before any instance
            // does.
            plugins = new Dictionary<Guid, IDataLinkPlugin>();
        }

        /// <summary>
        /// Setting disableAuditing here turns auditing off for this instance only.
        /// </summary>
        public Context(string nameOrConnectionString, bool disableAuditing) : base(nameOrConnectionString)
        {
            this.disableAuditing = disableAuditing;
        }

        /// <summary>
        /// Calls the same base constructor but leaves disableAuditing at false, so saves through
        /// this context are audited by default.
        /// </summary>
        [Obsolete("use Context(string nameOrConnectionString, bool disableAuditing)")]
        public Context(string nameOrConnectionString) : base(nameOrConnectionString)
        {
        }

        /// <summary>
        /// With no argument the base DbContext constructor chooses its connection by Entity
        /// Framework's naming conventions. Being internal, it is not reachable from outside this
        /// assembly.
        /// </summary>
        internal Context()
        {
        }

        /// <summary>
        /// Entity Framework assigns every DbSet property when the context is constructed, so
        /// callers never set them themselves.
        /// </summary>
        public DbSet<Application> Applications { get; set; }
        public DbSet<ApplicationSetting> ApplicationSettings { get; set; }
        public DbSet<ApplicationSettingCategory> ApplicationSettingCategories { get; set; }
        public DbSet<Capability> Capabilities { get; set; }
        public DbSet<ModuleInformation> ModuleInformations { get; set; }
        public DbSet<ModuleApi> ModuleApis { get; set; }
        public DbSet<IpDectCapability> IpDectCapabilities { get; set; }
        public DbSet<UniteCapability> UniteCapabilities { get; set; }
        public DbSet<UniteCapabilityInterface> UniteCapabilitesInterfaces { get; set; }
        public DbSet<ApiVersion> ApiVersions { get; set; }
        public DbSet<Relation> Relations { get; set; }
        public DbSet<Limitation> Limitations { get; set; }
        public DbSet<Operation> Operations { get; set; }
        public DbSet<Category> Categories { get; set; }
        public DbSet<ModuleService> ModuleServices { get; set; }
        public DbSet<DeviceType> DeviceTypes { get; set; }
        public DbSet<DeviceTypeWithCategory> DeviceTypeWithCategories { get; set; }
        public DbSet<DeviceInformation> DeviceInformations { get; set; }
        public DbSet<SimCardInformation> SimCardInformations { get; set; }
        public DbSet<Site> Sites { get; set; }

        public DbSet<Module> Modules { get; set; }

        public DbSet<ModuleState> ModuleStates { get; set; }

        public DbSet<ModuleSynchronization> ModuleSynchronizations { get; set; }

        public DbSet<ModuleFault> ModuleFaults { get; set; }

        public DbSet<ModuleRole> ModuleRoles { get; set; }

        public DbSet<SyncUser> SyncUsers { get; set; }
        public DbSet<SyncDevice> SyncDevices { get; set; }
        public DbSet<SyncBroadcastMessagingGroup> SyncBroadcastMessagingGroups { get; set; }
        public DbSet<SyncMulticastMessagingGroup> SyncMulticastMessagingGroups { get; set; }
        public DbSet<SyncMulticastMessagingGroupMember> SyncMulticastMessagingGroupMembers { get; set; }
        public DbSet<SyncSequentialMessagingGroup> SyncSequentialMessagingGroups { get; set; }
        public DbSet<SyncSequentialMessagingGroupMember> SyncSequentialMessagingGroupMembers { get; set; }
        public DbSet<SyncActiveDirectoryUser> SyncActiveDirectoryUsers { get; set; }
        public DbSet<User> Users { get; set; }

        public DbSet<UserAvailabilityInfo> UserAvailabilityInfos { get; set; }
        public DbSet<UserModuleAuthorization> UserModuleAuthorizations { get; set; }
        public DbSet<UserRole> UserRoles { get; set; }
        public DbSet<Location> Locations { get; set; }
        public DbSet<LocationCondition> LocationConditions { get; set; }
        public DbSet<ServerEndpoint> ServerEndpoints { get; set; }
        public DbSet<UserAssignment> UserAssignments { get; set; }

        public DbSet<FunctionalPhoneAssignmentLogEntry> FunctionalPhoneAssignmentLogEntries { get; set; }

        public DbSet<ShiftActivation> ShiftActivations { get; set; }

        public DbSet<Event> Events { get; set; }

        public DbSet<EventKind> EventKinds { get; set; }

        public DbSet<CatchNetProcedure> CatchNetProcedures { get; set; }

        public DbSet<EventElement> EventElements { get; set; }

        public DbSet<StaticEventElementValue> StaticEventElementValues { get; set; }

        public DbSet<AssignmentArea> AssignmentAreas { get; set; }

        public DbSet<AssignmentRole> AssignmentRoles { get; set; }

        public DbSet<EventLevel> EventLevels { get; set; }

        public DbSet<Claim> Claims { get; set; }

        public DbSet<Role> Roles { get; set; }

        public DbSet<RoleAssociation> RoleAssociations { get; set; }

        public DbSet<OrganizationScope> OrganizationScopes { get; set; }

        public DbSet<AccessRightGroup> AccessRightGroups { get; set; }

        public DbSet<ActiveDirectory> ActiveDirectories { get; set; }

        public DbSet<ActiveDirectoryGroup> ActiveDirectoryGroups { get; set; }

        public DbSet<WorkShift> WorkShifts { get; set; }

        public DbSet<WorkShiftAssignment> WorkShiftAssignments { get; set; }

        public DbSet<WorkShiftAssignmentTeamRoleCombination> WorkShiftAssignmentTeamRoleCombinations { get; set; }

        public DbSet<WorkShiftTemplateItem> WorkShiftTemplateItems { get; set; }

        public DbSet<Team> Teams { get; set; }

        public DbSet<TeamIcon> TeamIcons { get; set; }

        public DbSet<Organization> Organizations { get; set; }

        public DbSet<OrganizationCustomKind> OrganizationCustomKinds { get; set; }

        public DbSet<DeviceAddress> DeviceAddresses { get; set; }

        public DbSet<DeviceAddressLoginInfo> DeviceAddressLoginInfos { get; set; }

        public DbSet<ModuleSyncRun> ModuleSyncRuns { get; set; }

        public DbSet<Integration> Integrations { get; set; }
        public DbSet<IntegrationTemplate> IntegrationTemplates { get; set; }

        public DbSet<EventElementTemplate> EventElementTemplates { get; set; }

        public DbSet<StaticEventElementValueTemplate> StaticEventElementValueTemplates { get; set; }
        
        public DbSet<EventTemplate> EventTemplates { get; set; }

        public DbSet<TemplateLocationKind > TemplateLocationKinds { get; set; }

        public DbSet<EventAssignmentTemplate> EventAssignmentTemplates { get; set; }
        public DbSet<EventConditionTemplate> EventConditionTemplates { get; set; }

        public DbSet<NumberPlan> NumberPlans { get; set; }

        public DbSet<IntegrationModuleMapping> IntegrationModuleMappings { get; set; }

        public DbSet<Models.License> Licenses { get; set; }

        public DbSet<LicenseUtilizationRecord> LicenseUtilizationRecords { get; set; }

        public DbSet<Installation> Installations { get; set; }

        public DbSet<MessagingGroup> MessagingGroups { get; set; }

        public DbSet<RelatedMessagingGroup> RelatedMessagingGroups { get; set; }

        public DbSet<MessagingGroupUser> MessagingGroupUsers { get; set; }
        public DbSet<UniteMessage> UniteMessages { get; set; }

        public DbSet<UniteMessageRecipient> UniteMessageRecipients { get; set; }

        public DbSet<UniteMessageArchiveItem> UniteMessageArchiveItems { get; set; }

        public DbSet<Alert> Alerts { get; set; }

        public DbSet<AlertDelivery> AlertDeliveries { get; set; }

        public DbSet<AlertTemplate> AlertTemplates { get; set; }

        public DbSet<SourceEvent> SourceEvents { get; set; }

        public DbSet<SourceLocation> SourceLocations { get; set; }
        public DbSet<SourceOrganization> SourceOrganizations { get; set; }

        public DbSet<SourceHost> SourceHosts { get; set; }

        public DbSet<SourceNeed> SourceNeeds { get; set; }
        public DbSet<SourceRole> SourceRoles { get; set; }
        public DbSet<RelatedDevice> RelatedDevices { get; set; }

        public DbSet<MapOwner> MapOwners { get; set; }
        public DbSet<RelationalMap> RelationalMaps { get; set; }

        public DbSet<EventAssignment> EventAssignments { get; set; }

        public DbSet<RtlsBadge> RtlsBadges { get; set; }


        public DbSet<CompetenceTitle> CompetenceTitles { get; set; }

        public DbSet<DataLink> DataLinks { get; set; }

        public DbSet<ContextSeed> ContextSeeds { get; set; }
        public DbSet<ContextSeedAction> SeedActions { get; set; }

        public DbSet<Job> Jobs { get; set; }
        public DbSet<PasswordPolicy> PasswordPolicies { get; set; }

        public DbSet<AuditTrail> AuditTrails { get; set; }
        public DbSet<EhrMessageField> EhrMessageFields { get; set; }

        public DbSet<EhrTranslationTable> TranslationTables { get; set; }

        public DbSet<EhrMapping> EhrMappings { get; set; }

        public DbSet<EhrTranslationData> TranslationData { get; set; }

        public DbSet<EhrIntegration> EhrIntegrations { get; set; }

        public DbSet<EhrElement> EhrElements { get; set; }
        public DbSet<EhrCategory> EhrCategories { get; set; }
        public DbSet<EhrMessageFieldTemplate> EhrMessageFieldTemplates { get; set; }
        public DbSet<EhrCategoryTemplate> EhrCategoryTemplates { get; set; }
        public DbSet<EhrElementTemplate> EhrElementTemplates { get; set; }
        public DbSet<EhrMappingTemplate> EhrMappingTemplates { get; set; }
        public DbSet<EhrTranslationDataTemplate> EhrTranslationDataTemplates { get; set; }
        public DbSet<EhrTranslationTableTemplate> EhrTranslationTableTemplates { get; set; }
        public DbSet<EhrIntegrationTemplate> EhrIntegrationTemplates { get; set; }
        public DbSet<Supervision> Supervision { get; set; }
        public DbSet<RoundingTimer> RoundingTimers { get; set; }
        public DbSet<BatteryCondition> BatteryConditions { get; set; }
        public DbSet<RoundingTimerTrigger> RoundingTimerTriggers { get; set; }
        public DbSet<Capture> Captures { get; set; }

        public DbSet<EventManager> EventManagers { get; set; }
        public DbSet<ImagePresentationServer> ImagePresentationServers { get; set; }

        public DbSet<Driver> Drivers { get; set; }

        public DbSet<Setting> Settings { get; set; }
        public DbSet<Beacon> Beacons { get; set; }
        public DbSet<HiddenLocation> HiddenLocations { get; set; }
        public DbSet<CurrentFunctionalPhoneUser> CurrentFunctionalPhoneUsers { get; set; }
        public DbSet<CurrentlyAssignedUserWithRole> CurrentlyAssignedUsersWithRoles { get; set; }

        public DbSet<ConfigAudit> ConfigAudit { get; set; }

        public DbSet<MessageTemplate> MessageTemplates { get; set; }
        public DbSet<Zone> Zones { get; set; }

        public DbSet<ZoneLocation> ZoneLocations { get; set; }

        /// <summary>
        /// Casts the context to IObjectContextAdapter to reach the underlying ObjectContext, for
        /// internal code that needs the older ObjectContext API.
        /// </summary>
        internal ObjectContext ObjectContext => ((IObjectContextAdapter)this).ObjectContext;
        /// <summary>
        /// Static, so every context instance sees the same plugin entries, keyed by Guid.
        /// </summary>
        static Dictionary<Guid, IDataLinkPlugin> plugins;

        /// <summary>
        /// Each thread reads and writes its own copy, which starts at false. A thread-pool thread
        /// keeps the value it was last given, so a true set there stays in force for later work on
        /// that thread until it is set back.
        /// </summary>
        public static bool DoNotAudit
        {
            get => doNotAudit;
            set => doNotAudit = value;
        }

        /// <summary>
        /// Writes pending changes in up to two database saves: one inside the auditing block so
        /// that new rows get keys, then a final one that also stores the audit row. The int
        /// returned comes from the final save alone, so rows written by the first save are not
        /// counted in it.
        /// </summary>
        public override int SaveChanges() {
            // Taken before anything is saved, because a save detaches deleted entries and they
            // could not be found in the tracker afterwards.
            var entriesWhichWillBeDeleted = ChangeTracker.Entries().Where(entity => entity.State == EntityState.Deleted).Select(p => p).ToList();

            // Auditing is skipped when this context's flag, the thread's DoNotAudit flag or the
            // "DoNotAudit" app setting is true. The app setting falls back to false when it is not
            // present.
            if (!disableAuditing && !doNotAudit && !AppSettings.GetSafe("DoNotAudit", false))
            {
                // With automatic detection on, each ChangeTracker.Entries call and the
                // intermediate save would scan all tracked entities again. It stays off while
                // audit data is gathered and is switched back on before the final save.
                this.Configuration.AutoDetectChangesEnabled = false;
                List<JsonAudit> jsonAudits = new List<JsonAudit>();
                // Only entities that implement IAuditedEntity or IAuditedGuidEntity are audited.
                // Modified and Deleted entries share one list, since both still carry their
                // original values at this point.
                List<DbEntityEntry> editedEntries = ChangeTracker.Entries().Where(entity => (entity.State == EntityState.Modified || entity.State == EntityState.Deleted) && ((entity.Entity is IAuditedEntity) || (entity.Entity is IAuditedGuidEntity))).Select(p => p).ToList();
                List<DbEntityEntry> addedEntries = ChangeTracker.Entries().Where(entity => entity.State == EntityState.Added && ((entity.Entity is IAuditedEntity) || (entity.Entity is IAuditedGuidEntity))).Select(p => p).ToList();
                // The Where filters are deferred, so each Count() and each processing call
                // enumerates the relationship sequences again. A relationship is kept when its
                // first item is an audited entity.
                IEnumerable<Tuple<object, object>> addedRelationships = DbContextExtensions.GetAddedRelationships(this).Where(entity => ((entity.Item1 is IAuditedEntity) || (entity.Item1 is IAuditedGuidEntity)));
                IEnumerable<Tuple<object, object>> deletedRelationships = DbContextExtensions.GetDeletedRelationships(this).Where(entity => ((entity.Item1 is IAuditedEntity) || (entity.Item1 is IAuditedGuidEntity)));

                // No audit row is written when nothing audited changed, for example in a save that
                // only touches unaudited entities.
                if ((editedEntries?.Count ?? 0) > 0 || (addedEntries?.Count ?? 0) > 0 || (addedRelationships != null && addedRelationships.Count() > 0) || (deletedRelationships != null && deletedRelationships.Count() > 0))
                {
                    // Edited entries are processed before the intermediate save below, while they
                    // are still Modified or Deleted and keep their original values.
                    if ((editedEntries?.Count ?? 0) > 0)
                    {
                        ProcessConfigAudit(editedEntries, ref jsonAudits);
                    }

                    // Deleted relationships are read before that save as well, because saving
                    // removes them from the state manager.
                    if (deletedRelationships != null && deletedRelationships.Count() > 0)
                    {
                        ProcessRelationAuditData(deletedRelationships, ref jsonAudits, EntityState.Deleted.ToString());
                    }

                    if (addedEntries != null && addedEntries.Count() > 0)
                    {
                        // This save commits every pending change, not only the added entries, and
                        // it runs with automatic change detection off.
                        base.SaveChanges();  // Save the record for added entries so that the detached records get PK values. 
                        ProcessConfigAudit(addedEntries, ref jsonAudits);
                    }
                    
                    // Handled last, after any intermediate save, when the related entities already
                    // hold their database-generated keys.
                    if (addedRelationships != null && addedRelationships.Count() > 0)
                    {
                        ProcessRelationAuditData(addedRelationships, ref jsonAudits, EntityState.Added.ToString());
                    }

                    // All audit entries from one save go into a single ConfigAudit row, as UTF-8
                    // bytes of the JSON array.
                    var dbChange = new ConfigAudit
                    {
                        JsonData = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jsonAudits))
                    };

                    // Here ConfigAudit names the DbSet property, while in the object creation
                    // above it names the entity type, following C#'s rule for a member named like
                    // its type. The row is only added at this point; the final base.SaveChanges
                    // writes it.
                    ConfigAudit.Add(dbChange);
                }
                // Reset only on the auditing path, so the final save runs with automatic detection
                // on.
                this.Configuration.AutoDetectChangesEnabled = true;
            }
            // Runs whether or not auditing ran, using the list taken before any save. Each
            // interface gets its own loop so that its Id can be read through that interface, and
            // the entity's runtime type is passed along with it. An entity that implements both
            // interfaces is handled twice.
            entriesWhichWillBeDeleted.Where(item => item.Entity is IDataLinkExtension).ForEach(item =>
            {
                AssertAndEffectuateDataLink(((IDataLinkExtension)item.Entity).Id, item.Entity.GetType());
            });
            entriesWhichWillBeDeleted.Where(item => item.Entity is IDataLinkGuidExtension).ForEach(item =>
            {
                AssertAndEffectuateDataLink(((IDataLinkGuidExtension)item.Entity).Id, item.Entity.GetType());
            });
            // Saves the ConfigAudit row and any changes still pending, including any made during
            // the data-link calls above.
            return base.SaveChanges();
        }
    }
}
