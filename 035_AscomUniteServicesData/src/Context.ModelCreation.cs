/*
 * Builds the Entity Framework 6 code-first model for the Unite Context. EF calls OnModelCreating
 * when the model for this context type is first needed and reuses the result for later instances,
 * so these calls shape the schema and delete behaviour for the whole process. The first part sets
 * required columns, multiplicities, which side holds each foreign key, cascade-delete rules and
 * many-to-many join tables. The second part registers each entity type and applies the
 * UpdateSchema extension to it. Two many-to-many links and two entities get explicit tables in the
 * Platform schema instead of UpdateSchema.
 */
using System.Data.Entity;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data
{
    /// <summary>
    /// Defines the Unite database context
    /// </summary>
    public partial class Context : DbContext
    {
        /// <summary>
        /// Fluent configuration in EF6 takes precedence over conventions and data annotations on
        /// the model classes. Each call below therefore either pins down something conventions
        /// would otherwise infer, or overrides an inferred choice, such as cascade-delete on a
        /// required relationship. Because the model is built once per context type, an edit here
        /// only takes effect when a new model is built for a new process.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // The base implementation runs first, so every configuration below is layered on top
            // of whatever it sets up.
            base.OnModelCreating(modelBuilder);

            // With IsRequired, the Description column is created NOT NULL, and EF rejects an
            // Application whose Description is null when it validates on save.
            modelBuilder.Entity<Application>()
                .Property(application => application.Description)
                .IsRequired();

            // A required relationship with cascade: a DeviceAddress cannot exist without a
            // NumberPlan, and deleting a NumberPlan deletes its addresses. The cascade continues
            // from there. For example, deleting a plan with two addresses also removes each
            // address's CurrentLoginInfo row, which is cascaded from DeviceAddress further down.
            modelBuilder.Entity<NumberPlan>()
                .HasMany(numberPlan => numberPlan.DeviceAddresses)
                .WithRequired(address => address.NumberPlan)
                .WillCascadeOnDelete();
            
            // WithMany() with no lambda makes a one-way many-to-many relationship. NumberPlan
            // navigates to Sites, Site has no collection back, and the pairs are stored in a join
            // table that EF generates. The same shape is used for every parameterless WithMany
            // after a HasMany below.
            modelBuilder.Entity<NumberPlan>()
                .HasMany(numberPlan => numberPlan.Sites)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<OrganizationScope>()
                .HasMany(organizationScope => organizationScope.Organizations)
                .WithMany()
                .UpdateSchema();

            // Naming both collections makes OrganizationScopes and RoleAssociations the two ends
            // of one relationship with one join table. Configuring the link again from
            // RoleAssociation would not add a second table.
            modelBuilder.Entity<OrganizationScope>()
                .HasMany(organizationScope => organizationScope.RoleAssociations)
                .WithMany(roleAssociation => roleAssociation.OrganizationScopes)
                .UpdateSchema();

            modelBuilder.Entity<Organization>()
                .HasMany(organization => organization.Users)
                .WithMany(user => user.Organizations)
                .UpdateSchema();

            modelBuilder.Entity<EventAssignment>()
                .HasMany(eventAssignment => eventAssignment.Conditions)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<Event>()
                .HasMany(e => e.Locations)
                .WithMany()
                .UpdateSchema();

            // Cascade is turned off here, so deleting an Event whose EventAssignments still
            // reference it fails on the required key until those assignments are removed.
            // Integration cascades to both Events and EventAssignments further down, so this keeps
            // a single cascade path from Integration to each EventAssignment: Integration to
            // EventAssignment directly, not also through Event.
            modelBuilder.Entity<Event>()
                .HasMany(@event => @event.EventAssignments)
                .WithRequired(ea => ea.Event)
                .WillCascadeOnDelete(false); 
            
            // Each CatchNetProcedure requires an Event and is deleted with it. Its links to device
            // addresses and messaging groups are join-table rows, not the addresses or groups
            // themselves.
            modelBuilder.Entity<Event>()
                .HasMany(@event => @event.CatchNetProcedures)
                .WithRequired(cnp => cnp.Event)
                .WillCascadeOnDelete();

            // Configured from the dependent side because Event has no collection of levels. The
            // effect is still a required key to Event with cascade, so deleting an Event removes
            // its EventLevel rows.
            modelBuilder.Entity<EventLevel>()
                .HasRequired(eventLevel => eventLevel.Event)
                .WithMany()
                .WillCascadeOnDelete();

            // Only marks the Organization navigation as required. No inverse is named, so the
            // other end is left to EF conventions, and no cascade rule is set explicitly here.
            modelBuilder.Entity<CatchNetProcedure>()
                .HasRequired(cnp => cnp.Organization);

            modelBuilder.Entity<CatchNetProcedure>()
                .HasMany(cnp => cnp.DeviceAddresses)
                .WithMany()
                .UpdateSchema();
            
            modelBuilder.Entity<CatchNetProcedure>()
                .HasMany(cnp => cnp.MessagingGroups)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.Organizations)
                .WithMany()
                .UpdateSchema();

            // The cascades from Integration are broad. Deleting one Integration removes its
            // LocationConditions, EventElements, Events, EventAssignments and EhrIntegrations.
            // Through the rules further down it also removes the StaticEventElementValues of those
            // elements, the CatchNetProcedures and EventLevels of those events, and the
            // BatteryCondition and Capture rows that require the Integration.
            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.LocationConditions)
                .WithRequired(loc => loc.Integration)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.EventElements)
                .WithRequired(el => el.Integration)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.Events)
                .WithRequired(ev => ev.Integration)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.EventAssignments)
                .WithRequired(el => el.Integration)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Integration>()
                .HasMany(integration => integration.EhrIntegrations)
                .WithRequired(el => el.Integration)
                .WillCascadeOnDelete();

            // WithOptionalDependent makes Integration the dependent, so the Integration table
            // holds the key to EventManager. In EF a cascade runs from principal to dependent, so
            // here deleting an EventManager deletes the Integration that refers to it, not the
            // other way round.
            modelBuilder.Entity<Integration>()
                .HasOptional(integration => integration.EventManager)
                .WithOptionalDependent(em => em.Integration)
                .WillCascadeOnDelete();

            // Same one-to-one shape as EventManager: Integration holds the key to Driver, and the
            // cascade runs from Driver to Integration. Driver in turn cascades to its Settings
            // further down.
            modelBuilder.Entity<Integration>()
                .HasOptional(integration => integration.Driver)
                .WithOptionalDependent(d => d.Integration)
                .WillCascadeOnDelete();

            // An optional relationship with no cascade stated. A StaticEventElementTemplate may
            // have no IntegrationTemplate, and EF6 leaves cascade off by default for optional
            // links, so deleting the template does not delete these rows.
            modelBuilder.Entity<IntegrationTemplate>()
                .HasMany(template => template.StaticEventElementTemplates)
                .WithOptional(e => e.IntegrationTemplate);

            // Optional but cascading. An EventElement may exist without a template, but one that
            // points at an IntegrationTemplate is deleted together with that template.
            modelBuilder.Entity<IntegrationTemplate>()
                .HasMany(template => template.EventElements)
                .WithOptional(eventElement => eventElement.IntegrationTemplate)
                .WillCascadeOnDelete();

            modelBuilder.Entity<IntegrationTemplate>()
                .HasMany(template => template.EventTemplates)
                .WithOptional(eventTemplate => eventTemplate.IntegrationTemplate)
                .WillCascadeOnDelete();

            modelBuilder.Entity<IntegrationTemplate>()
                .HasMany(template => template.LocationKinds)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<IntegrationTemplate>()
                .HasMany(template => template.EventAssignments)
                .WithOptional(eventAssignment => eventAssignment.IntegrationTemplate)
                .WillCascadeOnDelete();

            // StaticEventElementTemplates hang off three parents: IntegrationTemplate,
            // EventTemplate and EventElementTemplate. Only the EventTemplate link cascades.
            // IntegrationTemplate already cascades to its EventTemplates, so the path from
            // IntegrationTemplate through EventTemplate to StaticEventElementTemplates is the only
            // cascade route to these rows.
            modelBuilder.Entity<EventTemplate>()
                .HasMany(template => template.StaticEventElementTemplates)
                .WithOptional(e => e.EventTemplate)
                .WillCascadeOnDelete();

            // Cascade is off, so deleting an EventElementTemplate leaves its static templates in
            // place. Those rows are still removed if their EventTemplate is deleted.
            modelBuilder.Entity<EventElementTemplate>()
                .HasMany(template => template.StaticEventElementTemplates)
                .WithOptional(e => e.EventElementTemplate)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<EventAssignmentTemplate>()
                .HasMany(eventAssignment => eventAssignment.ConditionTemplates)
                .WithOptional(eventCondition => eventCondition.EventAssignmentTemplate)
                .WillCascadeOnDelete();

            // Each StaticEventElementValue requires its EventElement and is deleted with it.
            // Combined with the Integration cascade above, removing an Integration clears these
            // values two levels down.
            modelBuilder.Entity<EventElement>()
                .HasMany(e => e.StaticEventElementValues)
                .WithRequired(s => s.EventElement)
                .WillCascadeOnDelete();
            
            modelBuilder.Entity<LocationCondition>()
                .HasMany(locationCondition => locationCondition.EventKinds)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<Location>()
                .HasMany(location => location.Organizations)
                .WithMany(organization => organization.Locations)
                .UpdateSchema();

            // DeviceAddress has two separate optional links to User: User and, below, CurrentUser.
            // Each becomes its own nullable key column, and neither cascades, so deleting a user
            // does not delete addresses through these links.
            modelBuilder.Entity<User>()
                .HasMany(user => user.DeviceAddresses)
                .WithOptional(deviceAddress => deviceAddress.User);
            
            // A distinct relationship from DeviceAddresses above. SharedDeviceAddresses is the
            // inverse of CurrentUser, so the same User can appear on an address in both roles
            // independently.
            modelBuilder.Entity<User>()
                .HasMany(user => user.SharedDeviceAddresses)
                .WithOptional(da => da.CurrentUser);

            // HasOptional paired with WithRequired is EF6's one-to-zero-or-one shape: the
            // UserAvailabilityInfo primary key is also its foreign key to User. A user therefore
            // has at most one row, and that row is deleted with the user.
            modelBuilder.Entity<User>()
                .HasOptional(user => user.AvailabilityInfo)
                .WithRequired(ai => ai.User)
                .WillCascadeOnDelete();

            // Here DeviceAddress is the dependent, so the DeviceAddress table holds a nullable key
            // to DeviceInformation. No cascade is configured, and either side may exist without
            // the other.
            modelBuilder.Entity<DeviceAddress>()
                .HasOptional(da => da.DeviceInformation)
                .WithOptionalDependent(di => di.DeviceAddress);

            modelBuilder.Entity<DeviceAddress>()
                .HasOptional(da => da.SimCardInformation)
                .WithOptionalDependent(di => di.DeviceAddress);

            // Shared-primary-key one-to-one like the availability info. At most one login-info row
            // exists per address, and it is deleted with the address and therefore also with its
            // NumberPlan.
            modelBuilder.Entity<DeviceAddress>()
                .HasOptional(da => da.CurrentLoginInfo)
                .WithRequired(li => li.DeviceAddress)
                .WillCascadeOnDelete();

            // UserModuleAuthorization has required keys to both User and Module, and both cascade.
            // Deleting either end removes the authorization rows, and neither User nor Module
            // exposes a collection of them.
            modelBuilder.Entity<UserModuleAuthorization>()
                .HasRequired(um => um.User)
                .WithMany()
                .WillCascadeOnDelete();
            
            modelBuilder.Entity<UserModuleAuthorization>()
                .HasRequired(um => um.Module)
                .WithMany()
                .WillCascadeOnDelete();

            // Optional with no cascade: a DeviceAddress may have no DeviceTypeWithCategory, and
            // deleting one does not delete the addresses that use it.
            modelBuilder.Entity<DeviceTypeWithCategory>()
                .HasMany(deviceTypeWithCategory => deviceTypeWithCategory.DeviceAddresses)
                .WithOptional(deviceAddress => deviceAddress.DeviceTypeWithCategory);

            // The required member link does not cascade. Deleting the entity referenced as
            // MessagingGroupMember fails while RelatedMessagingGroup rows still point at it.
            // Deleting the owning MessagingGroup, configured next, does remove them.
            modelBuilder.Entity<RelatedMessagingGroup>()
                .HasRequired(relatedMessagingGroup => relatedMessagingGroup.MessagingGroupMember)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<MessagingGroup>()
                .HasMany(messagingGroup => messagingGroup.RelatedMessagingGroups)
                .WithRequired(relatedMessagingGroup => relatedMessagingGroup.MessagingGroup)
                .WillCascadeOnDelete();

            // MessagingGroupUser rows are removed with their MessagingGroup. On the User side,
            // configured below, cascade is off, so only the group end deletes them automatically.
            modelBuilder.Entity<MessagingGroup>()
                .HasMany(messagingGroup => messagingGroup.MessagingGroupUsers)
                .WithRequired(messagingGroupUser => messagingGroupUser.MessagingGroup)
                .WillCascadeOnDelete();

            // With cascade off and the key required, a User cannot be deleted while
            // MessagingGroupUser rows reference it. Those memberships must be removed first.
            modelBuilder.Entity<User>()
                .HasMany(user => user.MessagingGroupUsers)
                .WithRequired(messagingGroupUser => messagingGroupUser.User)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<User>()
                .HasMany(user => user.SharedDeviceTypeWithCategories)
                .WithMany(dtwc => dtwc.SharingUsers)
                .UpdateSchema();

            modelBuilder.Entity<MessagingGroup>()
                .HasMany(messagingGroup => messagingGroup.BroadcastCategories)
                .WithMany()
                .UpdateSchema();

            // Deleting a WorkShift removes its UserAssignments and WorkShiftAssignments. The
            // WorkShiftAssignments then cascade to their TeamRoleCombinations, so the shift's
            // assignment data goes in one delete.
            modelBuilder.Entity<WorkShift>()
                .HasMany(workShift => workShift.UserAssignments)
                .WithRequired(ua => ua.WorkShift)
                .WillCascadeOnDelete();

            modelBuilder.Entity<WorkShift>()
                .HasMany(workShift => workShift.WorkShiftAssignments)
                .WithRequired(ua => ua.WorkShift)
                .WillCascadeOnDelete();

            modelBuilder.Entity<WorkShiftAssignment>()
                .HasMany(workShift => workShift.TeamRoleCombinations)
                .WithRequired(ua => ua.WorkShiftAssignment)
                .WillCascadeOnDelete();

            // Optional Team link without cascade. AssignmentArea cascades to Teams and, through
            // WorkShifts, to WorkShiftAssignments. Turning this off keeps just one cascade route
            // from an AssignmentArea to a WorkShiftAssignment. Deleting a Team alone does not
            // delete assignments that reference it.
            modelBuilder.Entity<WorkShiftAssignment>()
                .HasOptional(workShift => workShift.Team)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<WorkShiftAssignment>()
                .HasOptional(workShift => workShift.RtlsBadge)
                .WithMany()
                .WillCascadeOnDelete(false);

            // The combination carries its own required key to WorkShift, but it does not cascade.
            // WorkShift already reaches these rows through WorkShiftAssignment, and that route
            // cascades, so a shift delete still removes them by that single path.
            modelBuilder.Entity<WorkShiftAssignmentTeamRoleCombination>()
                .HasRequired(wstrm => wstrm.WorkShift)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<WorkShiftAssignmentTeamRoleCombination>()
                .HasRequired(wstrm => wstrm.WorkShiftAssignment)
                .WithMany()
                .WillCascadeOnDelete();

            // Required Team and optional Role, both without cascade. A Team or Role cannot be
            // removed by cascade from here, and deleting a Team that combinations still require
            // fails until they are gone.
            modelBuilder.Entity<WorkShiftAssignmentTeamRoleCombination>()
                .HasRequired(wstrm => wstrm.Team)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<WorkShiftAssignmentTeamRoleCombination>()
                .HasOptional(wstrm => wstrm.Role)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<AssignmentArea>()
                .HasMany(area => area.Organizations)
                .WithMany()
                .UpdateSchema();

            // AssignmentArea is the root of the scheduling tree. Deleting one removes its
            // WorkShifts, and through them assignments and combinations, as well as its
            // WorkShiftTemplateItems and Teams. Its Organizations link removes only join-table
            // rows.
            modelBuilder.Entity<AssignmentArea>()
                .HasMany(area => area.WorkShifts)
                .WithRequired(area => area.AssignmentArea)
                .WillCascadeOnDelete();

            modelBuilder.Entity<AssignmentArea>()
                .HasMany(area => area.WorkShiftTemplateItems)
                .WithRequired(area => area.AssignmentArea)
                .WillCascadeOnDelete();

            modelBuilder.Entity<AssignmentArea>()
                .HasMany(area => area.Teams)
                .WithRequired(area => area.AssignmentArea)
                .WillCascadeOnDelete();

            // One-to-zero-or-one with a shared key: a Team has at most one uploaded icon, and the
            // icon row is deleted with the team.
            modelBuilder.Entity<Team>()
                .HasOptional(team => team.UploadedIcon)
                .WithRequired(ti => ti.Team)
                .WillCascadeOnDelete();

            // WithOptionalPrincipal makes Module the principal, so the Capability table holds a
            // nullable key to Module. No cascade is set, so deleting a Module leaves its
            // Capability row in place.
            modelBuilder.Entity<Module>()
                .HasOptional(module => module.Capability)
                .WithOptionalPrincipal(capabilities => capabilities.Module);

            // Synchronizations and Faults are required and cascade. Categories, configured next,
            // are optional yet also cascade, so a Category with no Module survives, while one tied
            // to a deleted Module is removed.
            modelBuilder.Entity<Module>()
                .HasMany(module => module.Synchronizations)
                .WithRequired(sync => sync.Module)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Module>()
                .HasMany(module => module.Categories)
                .WithOptional(category => category.Module)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Module>()
                .HasMany(module => module.Faults)
                .WithRequired(fault => fault.Module)
                .WillCascadeOnDelete();

            // Sync data cascades from Module. Deleting a Module removes its SyncUsers and, through
            // them, their SyncDevices, along with the broadcast, multicast and sequential
            // messaging groups below and their member rows.
            modelBuilder.Entity<SyncUser>()
                .HasRequired(syncUser => syncUser.Module)
                .WithMany()
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncUser>()
                .HasMany(syncUser => syncUser.SyncDevices)
                .WithRequired(syncDevice => syncDevice.SyncUser)
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncBroadcastMessagingGroup>()
                .HasRequired(syncBroadcastMessagingGroup => syncBroadcastMessagingGroup.Module)
                .WithMany()
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncMulticastMessagingGroup>()
                .HasRequired(syncMulticastMessagingGroup => syncMulticastMessagingGroup.Module)
                .WithMany()
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncMulticastMessagingGroup>()
                .HasMany(syncMulticastMessagingGroup => syncMulticastMessagingGroup.MessagingGroupMembers)
                .WithRequired(member => member.SyncMulticastMessagingGroup)
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncSequentialMessagingGroup>()
                .HasRequired(syncSequentialMessagingGroup => syncSequentialMessagingGroup.Module)
                .WithMany()
                .WillCascadeOnDelete();

            modelBuilder.Entity<SyncSequentialMessagingGroup>()
                .HasMany(syncSequentialMessagingGroup => syncSequentialMessagingGroup.MessagingGroupMembers)
                .WithRequired(member => member.SyncSequentialMessagingGroup)
                .WillCascadeOnDelete();

            // DeviceAddress to Module is a one-way many-to-many link. Deleting a Module removes
            // only the join rows, not the addresses.
            modelBuilder.Entity<DeviceAddress>()
                .HasMany(deviceAddress => deviceAddress.Modules)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<Claim>()
                .HasMany(claim => claim.Roles)
                .WithMany(role => role.Claims)
                .UpdateSchema();

            // Users, AccessRightGroups, RoleAssociations, Roles and Claims are chained by two-way
            // many-to-many links. Each pair shares one join table, and deletes on either end
            // affect only the link rows.
            modelBuilder.Entity<AccessRightGroup>()
                .HasMany(group => group.Users)
                .WithMany(user => user.AccessRightGroups)
                .UpdateSchema();
            
            modelBuilder.Entity<RoleAssociation>()
                .HasMany(roleAssociation => roleAssociation.AccessRightGroups)
                .WithMany(group => group.RoleAssociations)
                .UpdateSchema();
            
            modelBuilder.Entity<Role>()
                .HasMany(role => role.RoleAssociations)
                .WithMany(roleAssociation => roleAssociation.Roles)
                .UpdateSchema();
            
          
            // Capability is the principal for four optional one-to-ones, so ModuleInformation,
            // IpDectCapability, UniteCapability and ModuleApi each hold a nullable key to their
            // Capability. None cascades from here.
            modelBuilder.Entity<Capability>()
                .HasOptional(capabilities => capabilities.ModuleInformation)
                .WithOptionalPrincipal(moduleInfo => moduleInfo.Capability);

            modelBuilder.Entity<Capability>()
                .HasOptional(capabilities => capabilities.IpDectCapability)
                .WithOptionalPrincipal(ipDectCapabilities => ipDectCapabilities.Capability);

            modelBuilder.Entity<Capability>()
                .HasOptional(capabilities => capabilities.UniteCapability)
                .WithOptionalPrincipal(uniteCapabilities => uniteCapabilities.Capability);

            modelBuilder.Entity<Capability>()
                .HasOptional(capabilities => capabilities.ModuleApi)
                .WithOptionalPrincipal(moduleApis => moduleApis.Capability);

            // UniteCapability owns its Interfaces: each requires it and is deleted with it.
            modelBuilder.Entity<UniteCapability>()
                .HasMany(unite => unite.Interfaces)
                .WithRequired(@interface => @interface.UniteCapability)
                .WillCascadeOnDelete();

            // Each ModuleApi collection is a separate optional relationship with its own inverse
            // navigation, such as ModuleApiAssignment or ModuleApiConnection, so the dependent
            // side carries one nullable key per collection. None cascades, so deleting a ModuleApi
            // leaves every related row in place.
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Assignment)
                .WithOptional(apiVersion => apiVersion.ModuleApiAssignment)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Connection)
                .WithOptional(apiVersion => apiVersion.ModuleApiConnection)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Event)
                .WithOptional(apiVersion => apiVersion.ModuleApiEvent)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.EventElement)
                .WithOptional(apiVersion => apiVersion.ModuleApiEventElement)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Integration)
                .WithOptional(apiVersion => apiVersion.ModuleApiIntegration)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Interface)
                .WithOptional(apiVersion => apiVersion.ModuleApiInterface)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Licensing)
                .WithOptional(apiVersion => apiVersion.ModuleApiLicensing)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Location)
                .WithOptional(apiVersion => apiVersion.ModuleApiLocation)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.RoomConfiguration)
                .WithOptional(apiVersion => apiVersion.ModuleApiRoomConfiguration)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Synchronization)
                .WithOptional(apiVersion => apiVersion.ModuleApiSynchronization)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.User)
                .WithOptional(apiVersion => apiVersion.ModuleApiUser)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.IpDect)
                .WithOptional(apiVersion => apiVersion.ModuleApiIpDect)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.BroadcastMessagingGroup)
                .WithOptional(apiVersion => apiVersion.ModuleApiBroadcastMessagingGroup)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.MulticastMessagingGroup)
                .WithOptional(apiVersion => apiVersion.ModuleApiMulticastMessagingGroup)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.NumberPlan)
                .WithOptional(apiVersion => apiVersion.ModuleApiNumberPlan)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.SequentialMessagingGroup)
                .WithOptional(apiVersion => apiVersion.ModuleApiSequentialMessagingGroup)
                .WillCascadeOnDelete(false);

            // Same pattern as the preceding ModuleApi collections: optional, with its own key
            // column, and without cascade.
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.SourceTopology)
                .WithOptional(apiVersion => apiVersion.ModuleApiSourceTopology)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.RtlsUser)
                .WithOptional(apiVersion => apiVersion.ModuleApiRtlsUser)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.Translation)
                .WithOptional(apiVersion => apiVersion.ModuleApiTranslation)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.IntegrationEngine)
                .WithOptional(apiVersion => apiVersion.ModuleApiIntegrationEngine)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.LocationMap)
                .WithOptional(apiVersion => apiVersion.ModuleApiLocationMap)
                .WillCascadeOnDelete(false);
            
            modelBuilder.Entity<ModuleApi>()
                .HasMany(api => api.ServiceTask)
                .WithOptional(apiVersion => apiVersion.ModuleApiServiceTask)
                .WillCascadeOnDelete(false);

            // IpDectCapability is the principal, so the Relation side holds the nullable key to
            // it.
            modelBuilder.Entity<IpDectCapability>()
                .HasOptional(dect => dect.Relation)
                .WithOptionalPrincipal(relations => relations.IpDectCapability);

            // ApiVersion is the principal for three optional links. Operation and RequestOperation
            // are distinguished by different inverse navigations, ApiVersionOperation and
            // ApiVersionRequestOperation, so each has its own key column on the dependent side.
            modelBuilder.Entity<ApiVersion>()
                .HasOptional(apiVersion => apiVersion.Limitation)
                .WithOptionalPrincipal(limitations => limitations.ApiVersion);

            modelBuilder.Entity<ApiVersion>()
                .HasOptional(apiVersion => apiVersion.Operation)
                .WithOptionalPrincipal(operations => operations.ApiVersionOperation);

            modelBuilder.Entity<ApiVersion>()
                .HasOptional(apiVersion => apiVersion.RequestOperation)
                .WithOptionalPrincipal(operations => operations.ApiVersionRequestOperation);
            
            // Recipients require their UniteMessage and are deleted with it.
            modelBuilder.Entity<UniteMessage>()
                .HasMany(uniteMessage => uniteMessage.UniteMessageRecipients)
                .WithRequired(ev => ev.UniteMessage)
                .WillCascadeOnDelete();

            modelBuilder.Entity<UniteMessagePredefined>()
                .HasMany(uniteMessagePredefined => uniteMessagePredefined.Organizations)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<DeviceType>()
                .HasMany(deviceType => deviceType.Services)
                .WithMany()
                .UpdateSchema();

            // The Source entities, SourceEvent, SourceLocation, SourceOrganization, SourceNeed,
            // RelatedDevice and SourceRole, each require a Module but do not cascade. Unlike the
            // Sync entities above, a Module that still has such rows cannot be deleted until they
            // are removed.
            modelBuilder.Entity<SourceEvent>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<SourceLocation>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<SourceOrganization>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<SourceNeed>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<RelatedDevice>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<SourceRole>()
                .HasRequired(a => a.Module)
                .WithMany()
                .WillCascadeOnDelete(false);

            // Two-way many-to-many links among the Source entities. Each pair shares one join
            // table, so adding an event to a location's Events also shows in that event's
            // Locations after fixup.
            modelBuilder.Entity<SourceLocation>()
                .HasMany(a => a.Events)
                .WithMany(b => b.Locations)
                .UpdateSchema();

            modelBuilder.Entity<SourceOrganization>()
                .HasMany(a => a.Events)
                .WithMany(b => b.Organizations)
                .UpdateSchema();

            modelBuilder.Entity<SourceOrganization>()
                .HasMany(a => a.Locations)
                .WithMany(b => b.Organizations)
                .UpdateSchema();

            modelBuilder.Entity<SourceOrganization>()
                .HasMany(a => a.Roles)
                .WithMany(r => r.Organizations)
                .UpdateSchema();

            modelBuilder.Entity<SourceOrganization>()
                .HasMany(a => a.Needs)
                .WithMany(r => r.Organizations)
                .UpdateSchema();

            // The inverse of RelatedDevices is CoveringLocIds. Despite the name, it is a
            // collection navigation in this many-to-many link, not a key column.
            modelBuilder.Entity<SourceLocation>()
                .HasMany(a => a.RelatedDevices)
                .WithMany(r => r.CoveringLocIds)
                .UpdateSchema();

            // Both required links of a RelationalMap cascade, so deleting either its Owner or its
            // Organization deletes the map.
            modelBuilder.Entity<RelationalMap>()
                .HasRequired(a => a.Owner)
                .WithMany()
                .WillCascadeOnDelete(true);

            modelBuilder.Entity<RelationalMap>()
                .HasRequired(a => a.Organization)
                .WithMany()
                .WillCascadeOnDelete(true);

            // A badge may belong to no user. RtlsBadges on User is the inverse, and no cascade is
            // configured, so removing a user leaves its badges.
            modelBuilder.Entity<RtlsBadge>()
                .HasOptional(rtlsBadge => rtlsBadge.User)
                .WithMany(user => user.RtlsBadges);

            // Only marks Organization as optional. The inverse is left to conventions.
            modelBuilder.Entity<RtlsBadge>()
                .HasOptional(rtlsBadge => rtlsBadge.Organization);

            // Repeats the optional WorkShiftAssignment to RtlsBadge link declared above with
            // cascade off, naming no inverse collection on the badge.
            modelBuilder.Entity<WorkShiftAssignment>()
                .HasOptional(wa => wa.RtlsBadge)
                .WithMany();

            modelBuilder.Entity<User>()
                .HasOptional(a => a.CompetenceTitle)
                .WithMany(b => b.Users);

            // ActiveDirectoryGroup holds default access right groups, organizations and shared
            // device types as one-way many-to-many links. Deleting the group removes only its join
            // rows.
            modelBuilder.Entity<ActiveDirectoryGroup>()
                .HasMany(setting => setting.DefaultAccessRightGroups)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<ActiveDirectoryGroup>()
                .HasMany(setting => setting.DefaultOrganizations)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<ActiveDirectoryGroup>()
                .HasMany(setting => setting.DefaultSharedDeviceTypesWithCategory)
                .WithMany()
                .UpdateSchema();

            // Instead of UpdateSchema, the join table is named explicitly and placed in the
            // Platform schema, so its name and location do not depend on EF's generated join-table
            // naming.
            modelBuilder.Entity<ActiveDirectoryGroup>()
                .HasMany(setting => setting.SettingsGroups)
                .WithMany().Map(m => m.ToTable("ActiveDirectoryGroupSettingsGroups", "Platform"));

            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .HasMany(setting => setting.Organizations)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .HasMany(setting => setting.AccessRightGroups)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .HasMany(setting => setting.ActiveDirectoryGroups)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .HasMany(setting => setting.SharedDeviceTypesWithCategory)
                .WithMany()
                .UpdateSchema();

            // Same explicit Platform join table as the ActiveDirectoryGroup settings groups, under
            // its own name, so the two relationships never share a table.
            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .HasMany(setting => setting.SettingsGroups)
                .WithMany().Map(m => m.ToTable("SyncActiveDirectoryUserSettingsGroups", "Platform"));
	        
            // A DataLink requires an Application. Each of the other targets below is an optional
            // key with no inverse collection, so a link can point at any subset of user, device
            // address, location, organization, messaging group and event kind.
            modelBuilder.Entity<DataLink>()
                .HasRequired(a => a.Application);

            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.User)
                .WithMany();

            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.DeviceAddress)
                .WithMany();

            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.Location)
                .WithMany();

            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.Organization)
                .WithMany();
            
            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.MessagingGroup)
                .WithMany();

            modelBuilder.Entity<DataLink>()
                .HasOptional(a => a.EventKind)
                .WithMany();
            

            // EhrIntegrationTemplate owns four optional child collections that are deleted with
            // it. Children that have no template are unaffected.
            modelBuilder.Entity<EhrIntegrationTemplate>()
                .HasMany(template => template.EhrCategoryTemplates)
                .WithOptional(eventElement => eventElement.EhrIntegrationTemplate)
                .WillCascadeOnDelete();

            modelBuilder.Entity<EhrIntegrationTemplate>()
                .HasMany(template => template.EhrElementTemplates)
                .WithOptional(eventElement => eventElement.EhrIntegrationTemplate)
                .WillCascadeOnDelete();

            modelBuilder.Entity<EhrIntegrationTemplate>()
                .HasMany(template => template.EhrMappingTemplates)
                .WithOptional(eventElement => eventElement.EhrIntegrationTemplate)
                .WillCascadeOnDelete();

            modelBuilder.Entity<EhrIntegrationTemplate>()
                .HasMany(template => template.EhrTranslationTableTemplates)
                .WithOptional(eventElement => eventElement.EhrIntegrationTemplate)
                .WillCascadeOnDelete();

            // Translation data requires its table and is deleted with it. Mappings, configured
            // next, are only optionally tied to a table and do not cascade.
            modelBuilder.Entity<EhrTranslationTable>()
                .HasMany(tt => tt.TranslationData)
                .WithRequired(td => td.EhrTranslationTable)
                .WillCascadeOnDelete();

            modelBuilder.Entity<EhrTranslationTable>()
                .HasMany(tt => tt.Mappings)
                .WithOptional(m => m.EhrTranslationTable);

            // Of the four EhrIntegration collections, only EhrElements does not cascade. Deleting
            // an EhrIntegration removes its categories, message fields and translation tables, but
            // not rows linked only through EhrElements.
            modelBuilder.Entity<EhrIntegration>()
                .HasMany(i => i.EhrElements)
                .WithRequired(m => m.EhrIntegration)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<EhrIntegration>()
                .HasMany(i => i.EhrCategories)
                .WithRequired(m => m.EhrIntegration)
                .WillCascadeOnDelete();
            
            modelBuilder.Entity<EhrIntegration>()
                .HasMany(i => i.EhrMessageFields)
                .WithRequired(m => m.EhrIntegration)
                .WillCascadeOnDelete();
            
            modelBuilder.Entity<EhrIntegration>()
                .HasMany(i => i.EhrTranslationTables)
                .WithRequired(m => m.EhrIntegration)
                .WillCascadeOnDelete();

            // Mappings tied to an EhrElement are deleted with it, while mappings with no element
            // survive.
            modelBuilder.Entity<EhrElement>()
                .HasMany(i => i.EhrMappings)
                .WithOptional(m => m.EhrElement)
                .WillCascadeOnDelete(true);

            // A self-referencing tree: ParentId is the explicit key to the parent element, and an
            // element without a parent is a root. No cascade is set, so deleting a parent does not
            // remove its children.
            modelBuilder.Entity<EhrElement>()
                .HasMany(a => a.Children)
                .WithOptional(b => b.Parent)
                .HasForeignKey(c => c.ParentId);
            
            // Elements require their EhrCategory and are deleted with it, which is how category
            // deletes and EhrIntegration deletes reach them.
            modelBuilder.Entity<EhrCategory>()
                .HasMany(i => i.Elements)
                .WithRequired(m => m.EhrCategory)
                .WillCascadeOnDelete();

            // These three calls only mark EhrMapping's navigations as optional without naming
            // inverses. Any inverse is matched by conventions or by the HasMany calls above that
            // name the same navigations.
            modelBuilder.Entity<EhrMapping>()
                .HasOptional(m => m.EhrTranslationTable);
            
            modelBuilder.Entity<EhrMapping>()
                .HasOptional(m => m.EhrMessageField);
            
            modelBuilder.Entity<EhrMapping>()
                .HasOptional(m => m.EhrElement);

            // BatteryCondition and Capture, below, each require an Integration and are deleted
            // with it, though Integration exposes no collection of them.
            modelBuilder.Entity<BatteryCondition>()
                .HasRequired(x => x.Integration)
                .WithMany()
                .WillCascadeOnDelete();
            
            modelBuilder.Entity<RoundingTimerTrigger>()
                .HasMany(rt => rt.Locations)
                .WithMany()
                .UpdateSchema();

            modelBuilder.Entity<Capture>()
                .HasRequired(x => x.Integration)
                .WithMany()
                .WillCascadeOnDelete();
            
            // WithOptional() with no lambda gives the setting rows a key column to Driver but no
            // navigation back. Those settings cascade when their Driver is deleted, and the
            // ImagePresentationServer settings below follow the same pattern.
            modelBuilder.Entity<Driver>()
                .HasMany(d => d.Settings)
                .WithOptional()
                .WillCascadeOnDelete();

            // Enum options require their Setting through an unnamed inverse and are deleted with
            // it.
            modelBuilder.Entity<Setting>()
                .HasMany(d => d.EnumOptions)
                .WithRequired()
                .WillCascadeOnDelete();
            

            modelBuilder.Entity<ImagePresentationServer>()
                .HasMany(d => d.Settings)
                .WithOptional()
                .WillCascadeOnDelete();

            // Deliveries are optionally tied to an Alert with no navigation back, and are removed
            // when that Alert is deleted.
            modelBuilder.Entity<Alert>()
                .HasMany(d => d.Deliveries)
                .WithOptional()
                .WillCascadeOnDelete();
            
            // Only marks Organization as required. The inverse and any cascade are left to
            // conventions.
            modelBuilder.Entity<AlertTemplate>()
                .HasRequired(alertTemplate => alertTemplate.Organization);
            
            // Optional but cascading: a setting may have no MessagingGroup, but deleting a
            // MessagingGroup deletes the ApplicationSettings that point at it.
            modelBuilder.Entity<ApplicationSetting>()
                .HasOptional(m => m.MessagingGroup)
                .WithMany()
                .WillCascadeOnDelete();

            // ZoneLocations require their Zone and are deleted with it.
            modelBuilder.Entity<Zone>()
                .HasMany(g => g.ZoneLocations)
                .WithRequired(s => s.Zone)
                .WillCascadeOnDelete();
            

            // Entity<T>() adds each type to the model even if the context has no set for it, and
            // UpdateSchema is applied per type. Most types here also appear above. Those that do
            // not, such as ConfigAudit, Installation, Job and PasswordPolicy, take their keys and
            // relationships from conventions and attributes.
            modelBuilder.Entity<Application>()
                .UpdateSchema(); 

            modelBuilder.Entity<ApplicationSetting>()
                .UpdateSchema();

            modelBuilder.Entity<ApplicationSettingCategory>()
                .UpdateSchema();

            modelBuilder.Entity<Capability>()
                .UpdateSchema();

            modelBuilder.Entity<Category>()
                .UpdateSchema();

            modelBuilder.Entity<Claim>()
                .UpdateSchema();

            modelBuilder.Entity<ConfigAudit>()
                .UpdateSchema();
                
            modelBuilder.Entity<DataLink>()
                .UpdateSchema();

            modelBuilder.Entity<DeviceAddress>()
                .UpdateSchema();
            
            // These login-info rows get an explicit table name in the Platform schema instead of
            // UpdateSchema. UserAvailabilityInfo below is mapped the same way.
            modelBuilder.Entity<DeviceAddressLoginInfo>()
                .ToTable("DeviceAddressLoginInfos", "Platform");
            
            modelBuilder.Entity<DeviceInformation>()
                .UpdateSchema();

            modelBuilder.Entity<SimCardInformation>()
                .UpdateSchema();

            modelBuilder.Entity<DeviceType>()
                .UpdateSchema();

            modelBuilder.Entity<DeviceTypeWithCategory>()
                .UpdateSchema();

            modelBuilder.Entity<AccessRightGroup>()
                .UpdateSchema();

            modelBuilder.Entity<Installation>()
                .UpdateSchema();

            modelBuilder.Entity<IpDectCapability>()
                .UpdateSchema();

            modelBuilder.Entity<Models.License>()
                .UpdateSchema();
            
            modelBuilder.Entity<LicenseUtilizationRecord>()
                .UpdateSchema();

            modelBuilder.Entity<Limitation>()
                .UpdateSchema();

            modelBuilder.Entity<Location>()
                .UpdateSchema();

            modelBuilder.Entity<Module>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleState>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleSynchronization>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleFault>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleRole>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleApi>()
                .UpdateSchema();

            modelBuilder.Entity<Capability>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleInformation>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleSyncRun>()
                .UpdateSchema();

            modelBuilder.Entity<NumberPlan>()
                .UpdateSchema();

            modelBuilder.Entity<Operation>()
                .UpdateSchema();

            modelBuilder.Entity<Organization>()
                .UpdateSchema();

            modelBuilder.Entity<OrganizationCustomKind>()
                .UpdateSchema();

            modelBuilder.Entity<Relation>()
                .UpdateSchema();

            modelBuilder.Entity<Role>()
                .UpdateSchema();

            modelBuilder.Entity<RoleAssociation>()
                .UpdateSchema();

            modelBuilder.Entity<ServerEndpoint>()
                .UpdateSchema();

            modelBuilder.Entity<Site>()
                .UpdateSchema();

            modelBuilder.Entity<UniteCapability>()
                .UpdateSchema();

            modelBuilder.Entity<UniteCapabilityInterface>()
                .UpdateSchema();

            modelBuilder.Entity<User>()
                .UpdateSchema();
            
            // Explicit Platform table, as for DeviceAddressLoginInfo. The shared-key one-to-one
            // with User configured above still applies.
            modelBuilder.Entity<UserAvailabilityInfo>()
                .ToTable("UserAvailabilityInfos", "Platform");
            
            modelBuilder.Entity<UserModuleAuthorization>()
                .UpdateSchema();

            modelBuilder.Entity<UserRole>()
                .UpdateSchema();

            modelBuilder.Entity<ApiVersion>()
                .UpdateSchema();

            modelBuilder.Entity<OrganizationScope>()
                .UpdateSchema();

            modelBuilder.Entity<MessagingGroup>()
                .UpdateSchema();

            modelBuilder.Entity<MessagingGroupUser>()
                .UpdateSchema();

            modelBuilder.Entity<RelatedMessagingGroup>()
                .UpdateSchema();
            
            modelBuilder.Entity<UniteMessage>()
                .UpdateSchema();
            
            modelBuilder.Entity<UniteMessageArchiveItem>()
                .UpdateSchema();

            modelBuilder.Entity<UniteMessageRecipient>()
                .UpdateSchema();

            modelBuilder.Entity<SyncUser>()
                .UpdateSchema();

            modelBuilder.Entity<SyncDevice>()
                .UpdateSchema();

            modelBuilder.Entity<SyncBroadcastMessagingGroup>()
                .UpdateSchema();

            modelBuilder.Entity<SyncMulticastMessagingGroup>()
                .UpdateSchema();
            
            modelBuilder.Entity<SyncMulticastMessagingGroupMember>()
                .UpdateSchema();
            
            modelBuilder.Entity<SyncSequentialMessagingGroup>()
                .UpdateSchema();
            
            modelBuilder.Entity<SyncSequentialMessagingGroupMember>()
                .UpdateSchema();

            modelBuilder.Entity<ModuleService>()
                .UpdateSchema();

            modelBuilder.Entity<RtlsBadge>()
                .UpdateSchema();

            modelBuilder.Entity<CompetenceTitle>()
                .UpdateSchema();

            modelBuilder.Entity<ActiveDirectory>()
                .UpdateSchema();

            modelBuilder.Entity<ActiveDirectoryGroup>()
                .UpdateSchema();

            modelBuilder.Entity<SyncActiveDirectoryUser>()
                .UpdateSchema();

            // ContextSeed and ContextSeedAction are registered like any other entity, so they have
            // tables in this model alongside the domain data.
            modelBuilder.Entity<ContextSeed>()
                .UpdateSchema();
            
            modelBuilder.Entity<ContextSeedAction>()
                .UpdateSchema();

            modelBuilder.Entity<Job>()
                .UpdateSchema();

            modelBuilder.Entity<PasswordPolicy>()
                .UpdateSchema();

            modelBuilder.Entity<Alert>()
                .UpdateSchema();
            
            modelBuilder.Entity<AlertDelivery>()
                .UpdateSchema();
            
            modelBuilder.Entity<AlertTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<AssignmentArea>()
                .UpdateSchema();

            modelBuilder.Entity<Event>()
                .UpdateSchema();

            modelBuilder.Entity<CatchNetProcedure>()
                .UpdateSchema();

            modelBuilder.Entity<EventElement>()
                .UpdateSchema();

            modelBuilder.Entity<StaticEventElementValue>()
                .UpdateSchema();

            modelBuilder.Entity<StaticEventElementValueTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EventElementTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EventKind>()
                .UpdateSchema();

            modelBuilder.Entity<EventTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<Integration>()
                .UpdateSchema();
            
            modelBuilder.Entity<IntegrationModuleMapping>()
                .UpdateSchema();

            modelBuilder.Entity<IntegrationTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<LocationCondition>()
                .UpdateSchema();

            modelBuilder.Entity<Team>()
                .UpdateSchema();

            modelBuilder.Entity<TeamIcon>()
                .UpdateSchema();

            modelBuilder.Entity<TemplateLocationKind>()
                .UpdateSchema();

            modelBuilder.Entity<UserAssignment>()
                .UpdateSchema();

            modelBuilder.Entity<WorkShift>()
                .UpdateSchema();

            modelBuilder.Entity<WorkShiftAssignment>()
                .UpdateSchema();

            modelBuilder.Entity<WorkShiftAssignmentTeamRoleCombination>()
                .UpdateSchema();

            modelBuilder.Entity<WorkShiftTemplateItem>()
                .UpdateSchema();

            modelBuilder.Entity<EventAssignment>()
                .UpdateSchema();

            modelBuilder.Entity<EventAssignmentTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EventCondition>()
                .UpdateSchema();

            modelBuilder.Entity<EventConditionTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<ShiftActivation>()
                .UpdateSchema();

            modelBuilder.Entity<AuditTrail>()
                .UpdateSchema();

            modelBuilder.Entity<Supervision>()
                .UpdateSchema();

            modelBuilder.Entity<UniteMessagePredefined>()
                .UpdateSchema();

            modelBuilder.Entity<AssignmentRole>()
                .UpdateSchema();

            modelBuilder.Entity<EventLevel>()
                .UpdateSchema();

            modelBuilder.Entity<BatteryCondition>()
                .UpdateSchema();

            // HiddenLocation, the functional-phone types and CurrentlyAssignedUserWithRole have no
            // fluent relationship setup above, so their mappings rest on conventions and
            // attributes plus this call.
            modelBuilder.Entity<HiddenLocation>()
                .UpdateSchema();
            
            modelBuilder.Entity<FunctionalPhoneAssignmentLogEntry>()
                .UpdateSchema();
            
            modelBuilder.Entity<CurrentFunctionalPhoneUser>()
                .UpdateSchema();

            modelBuilder.Entity<CurrentlyAssignedUserWithRole>()
                .UpdateSchema();

            modelBuilder.Entity<Zone>()
                .UpdateSchema();

            modelBuilder.Entity<ZoneLocation>()
                .UpdateSchema();

            modelBuilder.Entity<SourceEvent>()
                .UpdateSchema();

            modelBuilder.Entity<SourceLocation>()
                .UpdateSchema();

            modelBuilder.Entity<SourceOrganization>()
                .UpdateSchema();

            modelBuilder.Entity<SourceHost>()
                .UpdateSchema();

            modelBuilder.Entity<SourceNeed>()
                .UpdateSchema();

            modelBuilder.Entity<SourceRole>()
                .UpdateSchema();

            modelBuilder.Entity<RelatedDevice>()
                .UpdateSchema();

            modelBuilder.Entity<MapOwner>()
                .UpdateSchema();

            modelBuilder.Entity<RelationalMap>()
                .UpdateSchema();

            // The EHR runtime entities and their template counterparts are registered together.
            // Their cascade rules come from the relationship section above, and types such as
            // EhrMessageFieldTemplate rely on conventions alone.
            modelBuilder.Entity<EhrMessageField>()
                .UpdateSchema();

            modelBuilder.Entity<EhrTranslationTable>()
                .UpdateSchema();

            modelBuilder.Entity<EhrTranslationData>()
                .UpdateSchema();

            modelBuilder.Entity<EhrMapping>()
                .UpdateSchema();

            modelBuilder.Entity<EhrElement>()
                .UpdateSchema();
            
            modelBuilder.Entity<EhrIntegration>()
                .UpdateSchema();

            modelBuilder.Entity<EhrCategory>()
                .UpdateSchema();

            modelBuilder.Entity<EhrMessageFieldTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrCategoryTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrElementTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrMappingTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrTranslationDataTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrTranslationTableTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<EhrIntegrationTemplate>()
                .UpdateSchema();

            modelBuilder.Entity<RoundingTimer>()
                .UpdateSchema();
            
            modelBuilder.Entity<RoundingTimerTrigger>()
                .UpdateSchema();

            modelBuilder.Entity<Capture>()
                .UpdateSchema();

            modelBuilder.Entity<EventManager>()
                .UpdateSchema();

            modelBuilder.Entity<ImagePresentationServer>()
                .UpdateSchema();

            modelBuilder.Entity<Driver>()
                .UpdateSchema();

            modelBuilder.Entity<Setting>()
                .UpdateSchema();

            modelBuilder.Entity<SettingEnumOption>()
                .UpdateSchema();

            // Beacon and DetectedBeacon have no relationship configuration above, so any link
            // between them follows conventions and attributes on the model classes.
            modelBuilder.Entity<Beacon>()
                .UpdateSchema();
            
            modelBuilder.Entity<DetectedBeacon>()
                .UpdateSchema();
            
            // A new entity gets the same treatment only by adding a line like these. Types reached
            // solely through navigation properties are still discovered by EF but do not get this
            // UpdateSchema call.
            modelBuilder.Entity<MessageTemplate>()
                .UpdateSchema();
        }
    }
}
