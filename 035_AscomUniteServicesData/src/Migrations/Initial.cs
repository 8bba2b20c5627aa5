/*
 * Entity Framework 6 code-first migration that builds a relational schema on an empty database and
 * can remove it again. Up works in three passes: CreateTable for each table with its columns and
 * primary key, then AddForeignKey for the relationships between them, then CreateIndex on each
 * foreign-key column. Down runs the same passes in reverse: indexes first, then constraints, then
 * tables. The explicitly implemented IMigrationMetadata members give the migrations runner this
 * migration's Id and its stored target model, which is loaded through the Resources field. The
 * schema mixes integer identity keys, a few Guid keys, rowversion concurrency columns and
 * composite-key join tables for many-to-many links.
 */
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    public sealed partial class Initial : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        /// <summary>
        /// Resource lookup keyed by this type, so it reads the resources embedded under Initial's
        /// full type name in the same assembly; only the Target property below uses it, to fetch
        /// the stored model snapshot.
        /// </summary>
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Initial));

        /// <summary>
        /// Creates the 2012 schema that Down removes: the tables, then their foreign keys and
        /// indexes.
        /// </summary>
        public override void Up()
        {
            // Categories has an identity key, a free-text Type and an optional Site_Id. Site_Id is
            // a plain nullable int at this point and becomes a foreign key to Sites only later in
            // Up, which is why Categories can be created before Sites exists.
            // DeviceTypeWithCategories points back here through Category_Id.
            CreateTable(
                "Categories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Type = c.String(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Categories, Modules, Users, Organizations, Locations, DeviceAddresses and
            // Integrations each carry an optional Site_Id to this table, and NumberPlanSites links
            // it to NumberPlans. Timestamp is a SQL Server rowversion, which the server changes on
            // every insert and update of the row, so it can act as a concurrency token; because
            // the server generates it, writes never supply it.
            CreateTable(
                "Sites",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Comment = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // Device type catalogue with four non-null capability flags, several format strings
            // and an optional binary Image. The flags have no default declared, so any insert made
            // outside EF must give each one a value. In this migration only
            // DeviceTypeWithCategories refers to it, through DeviceType_Id.
            CreateTable(
                "DeviceTypes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Service = c.String(),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Image = c.Binary(),
                        VoiceCapable = c.Boolean(nullable: false),
                        MessageCapable = c.Boolean(nullable: false),
                        AlarmCapable = c.Boolean(nullable: false),
                        SharedCapable = c.Boolean(nullable: false),
                        InputNumberFormat = c.String(),
                        SubaddressFormat = c.String(),
                        UserCallIdFormat = c.String(),
                        DeviceCallIdFormat = c.String(),
                        UserEdit = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // Pairs a DeviceType with a Category as an entity of its own, with Name, IsShared and
            // a rowversion, rather than as a composite-key join table, so the same pair may appear
            // in several rows. Both links are nullable ints that later become non-cascading
            // foreign keys, so a DeviceType or Category still referenced here cannot be deleted.
            // DeviceAddresses point at rows of this table.
            CreateTable(
                "DeviceTypeWithCategories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        IsShared = c.Boolean(nullable: false),
                        Category_Id = c.Int(),
                        DeviceType_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Holds only its key and an optional Module_Id, which later becomes a non-cascading
            // foreign key to Modules; capability rows must be removed or detached before their
            // module can be deleted.
            CreateTable(
                "ModuleCapabilities",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Module_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Modules hang off Sites through Site_Id and are referenced by ModuleCapabilities and
            // Integrations. Type is a non-null int with no default, so each insert must set it.
            // Username, Password, Url and Comment are unbounded nullable strings.
            CreateTable(
                "Modules",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Username = c.String(),
                        Password = c.String(),
                        Type = c.Int(nullable: false),
                        Comment = c.String(),
                        Url = c.String(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Firstname, Lastname and Username are the only non-null strings here, and Username is
            // the only length-bounded column, at 64 characters, so the database rejects an insert
            // with a null name or a longer username. UusId and SeqNo are non-null ints and
            // IsHidden a non-null bit, none with a default. UserKeyValueDatas, DeviceAddresses,
            // UserAssignments and WorkShiftAssignments reference users, as do the
            // OrganizationUsers and GroupUsers join tables.
            CreateTable(
                "Users",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CallId = c.String(),
                        Firstname = c.String(nullable: false),
                        Lastname = c.String(nullable: false),
                        Username = c.String(nullable: false, maxLength: 64),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        PasswordHash = c.String(),
                        PasswordSalt = c.String(),
                        Title = c.String(),
                        UusId = c.Int(nullable: false),
                        Initials = c.String(),
                        SeqNo = c.Int(nullable: false),
                        Sid = c.String(),
                        MiddleName = c.String(),
                        Pin = c.String(),
                        IsHidden = c.Boolean(nullable: false),
                        Image = c.Binary(),
                        Url = c.String(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Its user link column is named UserId, without the underscore the other tables use.
            // The foreign key, the index and both of their drops in Down refer to it by that exact
            // name, so renaming it means changing all four places.
            CreateTable(
                "UserKeyValueDatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UserId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key is created here. Groups take part in two many-to-many links,
            // GroupUsers with Users and RoleAssociationGroups with RoleAssociations, and both of
            // those cascade when a group is deleted.
            CreateTable(
                "Groups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Keyed by a Guid with neither identity nor a default value, so every insert must
            // supply the Id; the same holds for OrganizationScopes and EventKinds. The key is
            // shared by three join tables, RoleRoleAssociations, RoleAssociationGroups and
            // OrganizationScopeRoleAssociations, whose RoleAssociation_Id columns are Guids to
            // match.
            CreateTable(
                "RoleAssociations",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // Roles have a non-null Locked flag and reach Claims through ClaimRoles and
            // RoleAssociations through RoleRoleAssociations. Deleting a role cascades only into
            // those link rows, not into the claims or associations themselves.
            CreateTable(
                "Roles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Locked = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Claim rows keep type, value, value type and display name as unbounded nullable
            // strings, and they reach Roles only through the ClaimRoles join table.
            CreateTable(
                "Claims",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ClaimType = c.String(),
                        Value = c.String(),
                        ValueType = c.String(),
                        DisplayName = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // Guid-keyed like RoleAssociations, so callers supply the Id. Self and All are
            // non-null flags with no default. Scopes link to Organizations through
            // OrganizationScopeOrganizations and to RoleAssociations through
            // OrganizationScopeRoleAssociations.
            CreateTable(
                "OrganizationScopes",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Self = c.Boolean(nullable: false),
                        All = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Organizations form a tree because ParentId later becomes a foreign key to this
            // table's own Id; ParentId is nullable, so a row may have no parent. The
            // self-reference does not cascade, so deleting an organization that still has children
            // fails until the children are moved or deleted first. Kind is a non-null int without
            // a default.
            CreateTable(
                "Organizations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Comment = c.String(),
                        Kind = c.Int(nullable: false),
                        Site_Id = c.Int(),
                        ParentId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Same shape as Organizations plus ShortDescription, including the self-referencing,
            // non-cascading ParentId tree. Locations link to Organizations and Events through join
            // tables and are referenced by LocationConditions and UserAssignments.
            CreateTable(
                "Locations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Comment = c.String(),
                        ShortDescription = c.String(),
                        Kind = c.Int(nullable: false),
                        Site_Id = c.Int(),
                        ParentId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each address row holds several number strings and up to five optional parents: User,
            // NumberPlan, Organization, DeviceTypeWithCategory and Site. Each parent link becomes
            // a non-cascading foreign key, so deleting any of those parents fails while an address
            // still points at it, and the address has to be detached or removed first.
            // UserAssignments and WorkShiftAssignments in turn reference addresses.
            CreateTable(
                "DeviceAddresses",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        InputNumber = c.String(),
                        CallId = c.String(),
                        PublicNumber = c.String(),
                        LocalNumber = c.String(),
                        NumberAddress = c.String(),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Kind = c.Int(nullable: false),
                        User_Id = c.Int(),
                        NumberPlan_Id = c.Int(),
                        Organization_Id = c.Int(),
                        DeviceTypeWithCategory_Id = c.Int(),
                        Site_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key here. DeviceAddresses reference it through NumberPlan_Id, and
            // NumberPlanSites links it to Sites many-to-many.
            CreateTable(
                "NumberPlans",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Ties an optional Location and an optional Integration together with an IsEnabled
            // flag and an EventValue string, and links to EventKinds many-to-many through
            // LocationConditionEventKinds. Integration_Id refers to Integrations, which is created
            // just after this table; that works because foreign keys are added only once all
            // tables exist.
            CreateTable(
                "LocationConditions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        IsEnabled = c.Boolean(nullable: false),
                        EventValue = c.String(),
                        Integration_Id = c.Int(),
                        Location_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Links an optional Site, Module and IntegrationTemplate. The template column is
            // Template_Id, whereas the template's child tables use IntegrationTemplate_Id. Events,
            // EventElements and LocationConditions reference integrations, and
            // IntegrationOrganizations links them to Organizations.
            CreateTable(
                "Integrations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Site_Id = c.Int(),
                        Module_Id = c.Int(),
                        Template_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key. Four tables point at it: Integrations through Template_Id, and
            // TemplateLocationKinds, EventElementTemplates and EventTemplates through
            // IntegrationTemplate_Id.
            CreateTable(
                "IntegrationTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Child rows of an IntegrationTemplate with only a key and the optional parent link.
            // The link does not cascade, so these rows block deleting their template.
            CreateTable(
                "TemplateLocationKinds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IntegrationTemplate_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Same shape as TemplateLocationKinds: a key and an optional, non-cascading
            // IntegrationTemplate_Id.
            CreateTable(
                "EventElementTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IntegrationTemplate_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Besides its template link it has Kind_Id, a nullable Guid because the EventKinds key
            // it refers to is a Guid; the two column types have to stay the same for the foreign
            // key to be created.
            CreateTable(
                "EventTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        IntegrationTemplate_Id = c.Int(),
                        Kind_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);

            // Guid-keyed, so inserts supply the Id. AssignmentRule is a non-null int with no
            // default. EventTemplates and Events refer to a kind through Kind_Id, and
            // LocationConditionEventKinds links kinds to LocationConditions.
            CreateTable(
                "EventKinds",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        AssignmentRule = c.Int(nullable: false),
                        Description = c.String(),
                        EventCategory = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // A key plus an optional, non-cascading Integration_Id, so elements must be removed
            // before their integration can be deleted.
            CreateTable(
                "EventElements",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Integration_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // ModuleEventId, AssignableLevels and IconRef are non-null with no default. IconRef is
            // a Guid with no foreign key, so the database does not check what it points to. Events
            // belong optionally to an Integration and an EventKind, link to Locations through
            // EventLocations, and are referenced by UserAssignments.
            CreateTable(
                "Events",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        ModuleEventId = c.Int(nullable: false),
                        Description = c.String(),
                        AssignableLevels = c.Int(nullable: false),
                        IconRef = c.Guid(nullable: false),
                        Integration_Id = c.Int(),
                        Kind_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id);

            // The concurrency column here is named RowVersion instead of the Timestamp used
            // elsewhere. All six links (Event, WorkShift, Team, DeviceAddress, User, Location) are
            // nullable and non-cascading, so none of those parents can be deleted while an
            // assignment row still references it. AssignmentsBlobKind is a non-null int without a
            // default.
            CreateTable(
                "UserAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        AssignmentsBlobKind = c.Int(nullable: false),
                        Event_Id = c.Int(),
                        WorkShift_Id = c.Int(),
                        Team_Id = c.Int(),
                        DeviceAddress_Id = c.Int(),
                        User_Id = c.Int(),
                        Location_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Teams carry a non-null Kind and belong optionally to an AssignmentArea;
            // UserAssignments and WorkShiftAssignments reference them.
            CreateTable(
                "Teams",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Kind = c.Int(nullable: false),
                        AssignmentArea_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key. Teams, WorkShifts and WorkShiftTemplateItems hang off it
            // through non-cascading keys, while its AssignmentAreaOrganizations links cascade.
            // Deleting an area therefore removes its organization links, but the delete fails
            // while any team, shift or template item still references it.
            CreateTable(
                "AssignmentAreas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Length maps to a SQL Server time column, which holds at most 23:59:59.9999999, so a
            // TimeSpan of 24 hours or more cannot be stored; Start is a full datetime. IsActive,
            // IsChanged and UserAssignmentsVersion are non-null, and the last is a Guid with no
            // default that every insert must supply. Shifts are referenced by UserAssignments and
            // WorkShiftAssignments.
            CreateTable(
                "WorkShifts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Length = c.Time(nullable: false),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Start = c.DateTime(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        IsChanged = c.Boolean(nullable: false),
                        UserAssignmentsVersion = c.Guid(nullable: false),
                        AssignmentArea_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key; SubscribeNotifications refer to it through SubscribeTopic_Id.
            CreateTable(
                "SubscribeTopics",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // A key and an optional, non-cascading SubscribeTopic_Id, so a topic cannot be deleted
            // while notifications still point at it.
            CreateTable(
                "SubscribeNotifications",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SubscribeTopic_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // No foreign key in this migration points to or from this table. Host is an unbounded
            // nullable string.
            CreateTable(
                "ServerEndpoints",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Host = c.String(),
                    })
                .PrimaryKey(t => t.Id);

            // First of the pure join tables. Both columns are non-null and together form the
            // primary key, so a given organization and area can be linked only once. The two
            // foreign keys added later both cascade, so deleting either an organization or an
            // assignment area removes its link rows automatically.
            CreateTable(
                "AssignmentAreaOrganizations",
                c => new
                    {
                        Organization_Id = c.Int(nullable: false),
                        AssignmentArea_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Organization_Id, t.AssignmentArea_Id });

            // Unlike the join tables, this has its own identity key and rowversion and four
            // nullable, non-cascading links (DeviceAddress, Team, User, WorkShift). The same
            // combination can therefore repeat, and any parent it references is protected from
            // deletion.
            CreateTable(
                "WorkShiftAssignments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        DeviceAddress_Id = c.Int(),
                        Team_Id = c.Int(),
                        User_Id = c.Int(),
                        WorkShift_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Start here is a time of day, unlike WorkShifts.Start which is a datetime, and the
            // seven non-null weekday flags have no defaults. Group is a free string, not a foreign
            // key to Groups. The only relationship is the optional, non-cascading
            // AssignmentArea_Id.
            CreateTable(
                "WorkShiftTemplateItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Start = c.Time(nullable: false),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Group = c.String(),
                        Monday = c.Boolean(nullable: false),
                        Tuesday = c.Boolean(nullable: false),
                        Wednesday = c.Boolean(nullable: false),
                        Thursday = c.Boolean(nullable: false),
                        Friday = c.Boolean(nullable: false),
                        Saturday = c.Boolean(nullable: false),
                        Sunday = c.Boolean(nullable: false),
                        AssignmentArea_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Holds only an identity key, and no foreign key in this migration involves it.
            CreateTable(
                "SchemaVersion",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // DateTime is both the column's name and its type, and it is non-null. With no foreign
            // keys, a run is not tied to a Module at the database level.
            CreateTable(
                "ModuleSyncRuns",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        DateTime = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key, and no foreign key in this migration involves it.
            CreateTable(
                "IntegrationModuleMappings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Only an identity key, and no foreign key in this migration involves it.
            CreateTable(
                "Licenses",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                    })
                .PrimaryKey(t => t.Id);

            // Created is a datetimeoffset, so the stored value keeps its UTC offset along with the
            // local time.
            CreateTable(
                "Installations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Created = c.DateTimeOffset(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Join table between Roles and Claims with composite key (Role_Id, Claim_Id), so
            // duplicate pairs are rejected by the key. Both foreign keys cascade, so deleting a
            // role or a claim deletes only its link rows.
            CreateTable(
                "ClaimRoles",
                c => new
                    {
                        Role_Id = c.Int(nullable: false),
                        Claim_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Role_Id, t.Claim_Id });

            // Joins Roles, which has an int key, to RoleAssociations, which has a Guid key, so the
            // two key columns have different types; the composite key lists the Guid first.
            CreateTable(
                "RoleRoleAssociations",
                c => new
                    {
                        RoleAssociation_Id = c.Guid(nullable: false),
                        Role_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.RoleAssociation_Id, t.Role_Id });

            // Join between Groups and RoleAssociations, with the int Group_Id first in the key and
            // both sides cascading on delete.
            CreateTable(
                "RoleAssociationGroups",
                c => new
                    {
                        Group_Id = c.Int(nullable: false),
                        RoleAssociation_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Group_Id, t.RoleAssociation_Id });

            // Both columns are Guids because both parent tables are Guid-keyed; deleting either a
            // scope or an association removes the link rows.
            CreateTable(
                "OrganizationScopeRoleAssociations",
                c => new
                    {
                        RoleAssociation_Id = c.Guid(nullable: false),
                        OrganizationScope_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.RoleAssociation_Id, t.OrganizationScope_Id });

            // Many-to-many between Locations and Organizations. Deleting either side removes its
            // link rows, but the non-cascading ParentId keys still stop a location or organization
            // with children from being deleted.
            CreateTable(
                "LocationOrganizations",
                c => new
                    {
                        Organization_Id = c.Int(nullable: false),
                        Location_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Organization_Id, t.Location_Id });

            // Links Users to Organizations with composite key (User_Id, Organization_Id), and both
            // foreign keys cascade.
            CreateTable(
                "OrganizationUsers",
                c => new
                    {
                        User_Id = c.Int(nullable: false),
                        Organization_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.User_Id, t.Organization_Id });

            // Links Sites and NumberPlans many-to-many, separately from the single NumberPlan_Id
            // and Site_Id that a DeviceAddress carries.
            CreateTable(
                "NumberPlanSites",
                c => new
                    {
                        Site_Id = c.Int(nullable: false),
                        NumberPlan_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Site_Id, t.NumberPlan_Id });

            // Mixed key types: Organization_Id is an int and OrganizationScope_Id a Guid, matching
            // their parents.
            CreateTable(
                "OrganizationScopeOrganizations",
                c => new
                    {
                        Organization_Id = c.Int(nullable: false),
                        OrganizationScope_Id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => new { t.Organization_Id, t.OrganizationScope_Id });

            // Group membership. Deleting a user removes that user's memberships through the
            // cascade, while the user's non-cascading references, such as DeviceAddresses or
            // UserAssignments, still block the delete.
            CreateTable(
                "GroupUsers",
                c => new
                    {
                        User_Id = c.Int(nullable: false),
                        Group_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.User_Id, t.Group_Id });

            // Links Integrations to Organizations; a pair can appear once, and removing either
            // side removes its link rows.
            CreateTable(
                "IntegrationOrganizations",
                c => new
                    {
                        Organization_Id = c.Int(nullable: false),
                        Integration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Organization_Id, t.Integration_Id });

            // Links Events to Locations with composite key (Location_Id, Event_Id), both sides
            // cascading.
            CreateTable(
                "EventLocations",
                c => new
                    {
                        Location_Id = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Location_Id, t.Event_Id });

            // Links LocationConditions to EventKinds; the Guid EventKind_Id comes first in the
            // composite key.
            CreateTable(
                "LocationConditionEventKinds",
                c => new
                    {
                        EventKind_Id = c.Guid(nullable: false),
                        LocationCondition_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.EventKind_Id, t.LocationCondition_Id });

            // Foreign keys are added only now, after all tables exist, because several reference
            // tables created later in the list; for example, Categories is created before Sites.
            // Without cascadeDelete a key gets no ON DELETE action, so the referenced row cannot
            // be deleted while any dependent row points at it. These dependent columns are
            // nullable, so a dependent can be detached by setting the column to null.
            AddForeignKey("Categories", "Site_Id", "Sites", "Id");
            AddForeignKey("DeviceTypeWithCategories", "DeviceType_Id", "DeviceTypes", "Id");
            AddForeignKey("DeviceTypeWithCategories", "Category_Id", "Categories", "Id");
            AddForeignKey("ModuleCapabilities", "Module_Id", "Modules", "Id");
            AddForeignKey("Modules", "Site_Id", "Sites", "Id");
            AddForeignKey("Users", "Site_Id", "Sites", "Id");
            AddForeignKey("UserKeyValueDatas", "UserId", "Users", "Id");
            // Self-reference that builds the organization tree. With no cascade, children keep
            // their parent from being deleted, and SQL Server does not accept a cascading
            // self-reference in any case.
            AddForeignKey("Organizations", "ParentId", "Organizations", "Id");
            AddForeignKey("Organizations", "Site_Id", "Sites", "Id");
            // The same non-cascading self-referencing tree rule, applied to Locations.
            AddForeignKey("Locations", "ParentId", "Locations", "Id");
            AddForeignKey("Locations", "Site_Id", "Sites", "Id");
            AddForeignKey("DeviceAddresses", "Site_Id", "Sites", "Id");
            AddForeignKey("DeviceAddresses", "DeviceTypeWithCategory_Id", "DeviceTypeWithCategories", "Id");
            AddForeignKey("DeviceAddresses", "Organization_Id", "Organizations", "Id");
            AddForeignKey("DeviceAddresses", "NumberPlan_Id", "NumberPlans", "Id");
            AddForeignKey("DeviceAddresses", "User_Id", "Users", "Id");
            AddForeignKey("LocationConditions", "Location_Id", "Locations", "Id");
            AddForeignKey("LocationConditions", "Integration_Id", "Integrations", "Id");
            AddForeignKey("Integrations", "Template_Id", "IntegrationTemplates", "Id");
            AddForeignKey("Integrations", "Module_Id", "Modules", "Id");
            AddForeignKey("Integrations", "Site_Id", "Sites", "Id");
            AddForeignKey("TemplateLocationKinds", "IntegrationTemplate_Id", "IntegrationTemplates", "Id");
            AddForeignKey("EventElementTemplates", "IntegrationTemplate_Id", "IntegrationTemplates", "Id");
            AddForeignKey("EventTemplates", "Kind_Id", "EventKinds", "Id");
            AddForeignKey("EventTemplates", "IntegrationTemplate_Id", "IntegrationTemplates", "Id");
            AddForeignKey("EventElements", "Integration_Id", "Integrations", "Id");
            AddForeignKey("Events", "Kind_Id", "EventKinds", "Id");
            AddForeignKey("Events", "Integration_Id", "Integrations", "Id");
            AddForeignKey("UserAssignments", "Location_Id", "Locations", "Id");
            AddForeignKey("UserAssignments", "User_Id", "Users", "Id");
            AddForeignKey("UserAssignments", "DeviceAddress_Id", "DeviceAddresses", "Id");
            AddForeignKey("UserAssignments", "Team_Id", "Teams", "Id");
            AddForeignKey("UserAssignments", "WorkShift_Id", "WorkShifts", "Id");
            AddForeignKey("UserAssignments", "Event_Id", "Events", "Id");
            AddForeignKey("Teams", "AssignmentArea_Id", "AssignmentAreas", "Id");
            AddForeignKey("WorkShifts", "AssignmentArea_Id", "AssignmentAreas", "Id");
            AddForeignKey("SubscribeNotifications", "SubscribeTopic_Id", "SubscribeTopics", "Id");
            // Join-table keys such as these two use cascadeDelete, so removing either side of a
            // link removes the link row instead of failing; the WorkShiftAssignments and
            // WorkShiftTemplateItems keys that follow do not cascade.
            AddForeignKey("AssignmentAreaOrganizations", "AssignmentArea_Id", "AssignmentAreas", "Id", cascadeDelete: true);
            AddForeignKey("AssignmentAreaOrganizations", "Organization_Id", "Organizations", "Id", cascadeDelete: true);
            AddForeignKey("WorkShiftAssignments", "WorkShift_Id", "WorkShifts", "Id");
            AddForeignKey("WorkShiftAssignments", "User_Id", "Users", "Id");
            AddForeignKey("WorkShiftAssignments", "Team_Id", "Teams", "Id");
            AddForeignKey("WorkShiftAssignments", "DeviceAddress_Id", "DeviceAddresses", "Id");
            AddForeignKey("WorkShiftTemplateItems", "AssignmentArea_Id", "AssignmentAreas", "Id");
            // ClaimRoles and every join-table key after it cascade as well, each join table
            // getting one cascading key to each of its two parents.
            AddForeignKey("ClaimRoles", "Claim_Id", "Claims", "Id", cascadeDelete: true);
            AddForeignKey("ClaimRoles", "Role_Id", "Roles", "Id", cascadeDelete: true);
            AddForeignKey("RoleRoleAssociations", "Role_Id", "Roles", "Id", cascadeDelete: true);
            AddForeignKey("RoleRoleAssociations", "RoleAssociation_Id", "RoleAssociations", "Id", cascadeDelete: true);
            AddForeignKey("RoleAssociationGroups", "RoleAssociation_Id", "RoleAssociations", "Id", cascadeDelete: true);
            AddForeignKey("RoleAssociationGroups", "Group_Id", "Groups", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationScopeRoleAssociations", "OrganizationScope_Id", "OrganizationScopes", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationScopeRoleAssociations", "RoleAssociation_Id", "RoleAssociations", "Id", cascadeDelete: true);
            AddForeignKey("LocationOrganizations", "Location_Id", "Locations", "Id", cascadeDelete: true);
            AddForeignKey("LocationOrganizations", "Organization_Id", "Organizations", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationUsers", "Organization_Id", "Organizations", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationUsers", "User_Id", "Users", "Id", cascadeDelete: true);
            AddForeignKey("NumberPlanSites", "NumberPlan_Id", "NumberPlans", "Id", cascadeDelete: true);
            AddForeignKey("NumberPlanSites", "Site_Id", "Sites", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationScopeOrganizations", "OrganizationScope_Id", "OrganizationScopes", "Id", cascadeDelete: true);
            AddForeignKey("OrganizationScopeOrganizations", "Organization_Id", "Organizations", "Id", cascadeDelete: true);
            AddForeignKey("GroupUsers", "Group_Id", "Groups", "Id", cascadeDelete: true);
            AddForeignKey("GroupUsers", "User_Id", "Users", "Id", cascadeDelete: true);
            AddForeignKey("IntegrationOrganizations", "Integration_Id", "Integrations", "Id", cascadeDelete: true);
            AddForeignKey("IntegrationOrganizations", "Organization_Id", "Organizations", "Id", cascadeDelete: true);
            AddForeignKey("EventLocations", "Event_Id", "Events", "Id", cascadeDelete: true);
            AddForeignKey("EventLocations", "Location_Id", "Locations", "Id", cascadeDelete: true);
            AddForeignKey("LocationConditionEventKinds", "LocationCondition_Id", "LocationConditions", "Id", cascadeDelete: true);
            AddForeignKey("LocationConditionEventKinds", "EventKind_Id", "EventKinds", "Id", cascadeDelete: true);
            // AddForeignKey does not index the dependent column, so each foreign-key column gets a
            // non-unique index here to speed joins and the lookups the database performs when a
            // referenced row is deleted. EF names each index IX_ followed by its column, which is
            // how DropIndex in Down finds it again.
            CreateIndex("Categories", "Site_Id");
            CreateIndex("DeviceTypeWithCategories", "DeviceType_Id");
            CreateIndex("DeviceTypeWithCategories", "Category_Id");
            CreateIndex("ModuleCapabilities", "Module_Id");
            CreateIndex("Modules", "Site_Id");
            CreateIndex("Users", "Site_Id");
            CreateIndex("UserKeyValueDatas", "UserId");
            CreateIndex("Organizations", "ParentId");
            CreateIndex("Organizations", "Site_Id");
            CreateIndex("Locations", "ParentId");
            CreateIndex("Locations", "Site_Id");
            CreateIndex("DeviceAddresses", "Site_Id");
            CreateIndex("DeviceAddresses", "DeviceTypeWithCategory_Id");
            CreateIndex("DeviceAddresses", "Organization_Id");
            CreateIndex("DeviceAddresses", "NumberPlan_Id");
            CreateIndex("DeviceAddresses", "User_Id");
            CreateIndex("LocationConditions", "Location_Id");
            CreateIndex("LocationConditions", "Integration_Id");
            CreateIndex("Integrations", "Template_Id");
            CreateIndex("Integrations", "Module_Id");
            CreateIndex("Integrations", "Site_Id");
            CreateIndex("TemplateLocationKinds", "IntegrationTemplate_Id");
            CreateIndex("EventElementTemplates", "IntegrationTemplate_Id");
            CreateIndex("EventTemplates", "Kind_Id");
            CreateIndex("EventTemplates", "IntegrationTemplate_Id");
            CreateIndex("EventElements", "Integration_Id");
            CreateIndex("Events", "Kind_Id");
            CreateIndex("Events", "Integration_Id");
            CreateIndex("UserAssignments", "Location_Id");
            CreateIndex("UserAssignments", "User_Id");
            CreateIndex("UserAssignments", "DeviceAddress_Id");
            CreateIndex("UserAssignments", "Team_Id");
            CreateIndex("UserAssignments", "WorkShift_Id");
            CreateIndex("UserAssignments", "Event_Id");
            CreateIndex("Teams", "AssignmentArea_Id");
            CreateIndex("WorkShifts", "AssignmentArea_Id");
            CreateIndex("SubscribeNotifications", "SubscribeTopic_Id");
            CreateIndex("AssignmentAreaOrganizations", "AssignmentArea_Id");
            CreateIndex("AssignmentAreaOrganizations", "Organization_Id");
            CreateIndex("WorkShiftAssignments", "WorkShift_Id");
            CreateIndex("WorkShiftAssignments", "User_Id");
            CreateIndex("WorkShiftAssignments", "Team_Id");
            CreateIndex("WorkShiftAssignments", "DeviceAddress_Id");
            CreateIndex("WorkShiftTemplateItems", "AssignmentArea_Id");
            CreateIndex("ClaimRoles", "Claim_Id");
            CreateIndex("ClaimRoles", "Role_Id");
            CreateIndex("RoleRoleAssociations", "Role_Id");
            CreateIndex("RoleRoleAssociations", "RoleAssociation_Id");
            CreateIndex("RoleAssociationGroups", "RoleAssociation_Id");
            CreateIndex("RoleAssociationGroups", "Group_Id");
            CreateIndex("OrganizationScopeRoleAssociations", "OrganizationScope_Id");
            CreateIndex("OrganizationScopeRoleAssociations", "RoleAssociation_Id");
            CreateIndex("LocationOrganizations", "Location_Id");
            CreateIndex("LocationOrganizations", "Organization_Id");
            CreateIndex("OrganizationUsers", "Organization_Id");
            CreateIndex("OrganizationUsers", "User_Id");
            CreateIndex("NumberPlanSites", "NumberPlan_Id");
            CreateIndex("NumberPlanSites", "Site_Id");
            CreateIndex("OrganizationScopeOrganizations", "OrganizationScope_Id");
            CreateIndex("OrganizationScopeOrganizations", "Organization_Id");
            CreateIndex("GroupUsers", "Group_Id");
            CreateIndex("GroupUsers", "User_Id");
            CreateIndex("IntegrationOrganizations", "Integration_Id");
            CreateIndex("IntegrationOrganizations", "Organization_Id");
            CreateIndex("EventLocations", "Event_Id");
            CreateIndex("EventLocations", "Location_Id");
            CreateIndex("LocationConditionEventKinds", "LocationCondition_Id");
            CreateIndex("LocationConditionEventKinds", "EventKind_Id");
        }

        /// <summary>
        /// Running Down leaves the database without any of these tables, so all data stored in them
        /// is lost.
        /// </summary>
        public override void Down()
        {
            // Indexes go first, in Up's order reversed. DropIndex rebuilds the IX_ name from the
            // column array, so each array must match the column given to CreateIndex in Up.
            DropIndex("LocationConditionEventKinds", new[] { "EventKind_Id" });
            DropIndex("LocationConditionEventKinds", new[] { "LocationCondition_Id" });
            DropIndex("EventLocations", new[] { "Location_Id" });
            DropIndex("EventLocations", new[] { "Event_Id" });
            DropIndex("IntegrationOrganizations", new[] { "Organization_Id" });
            DropIndex("IntegrationOrganizations", new[] { "Integration_Id" });
            DropIndex("GroupUsers", new[] { "User_Id" });
            DropIndex("GroupUsers", new[] { "Group_Id" });
            DropIndex("OrganizationScopeOrganizations", new[] { "Organization_Id" });
            DropIndex("OrganizationScopeOrganizations", new[] { "OrganizationScope_Id" });
            DropIndex("NumberPlanSites", new[] { "Site_Id" });
            DropIndex("NumberPlanSites", new[] { "NumberPlan_Id" });
            DropIndex("OrganizationUsers", new[] { "User_Id" });
            DropIndex("OrganizationUsers", new[] { "Organization_Id" });
            DropIndex("LocationOrganizations", new[] { "Organization_Id" });
            DropIndex("LocationOrganizations", new[] { "Location_Id" });
            DropIndex("OrganizationScopeRoleAssociations", new[] { "RoleAssociation_Id" });
            DropIndex("OrganizationScopeRoleAssociations", new[] { "OrganizationScope_Id" });
            DropIndex("RoleAssociationGroups", new[] { "Group_Id" });
            DropIndex("RoleAssociationGroups", new[] { "RoleAssociation_Id" });
            DropIndex("RoleRoleAssociations", new[] { "RoleAssociation_Id" });
            DropIndex("RoleRoleAssociations", new[] { "Role_Id" });
            DropIndex("ClaimRoles", new[] { "Role_Id" });
            DropIndex("ClaimRoles", new[] { "Claim_Id" });
            DropIndex("WorkShiftTemplateItems", new[] { "AssignmentArea_Id" });
            DropIndex("WorkShiftAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("WorkShiftAssignments", new[] { "Team_Id" });
            DropIndex("WorkShiftAssignments", new[] { "User_Id" });
            DropIndex("WorkShiftAssignments", new[] { "WorkShift_Id" });
            DropIndex("AssignmentAreaOrganizations", new[] { "Organization_Id" });
            DropIndex("AssignmentAreaOrganizations", new[] { "AssignmentArea_Id" });
            DropIndex("SubscribeNotifications", new[] { "SubscribeTopic_Id" });
            DropIndex("WorkShifts", new[] { "AssignmentArea_Id" });
            DropIndex("Teams", new[] { "AssignmentArea_Id" });
            DropIndex("UserAssignments", new[] { "Event_Id" });
            DropIndex("UserAssignments", new[] { "WorkShift_Id" });
            DropIndex("UserAssignments", new[] { "Team_Id" });
            DropIndex("UserAssignments", new[] { "DeviceAddress_Id" });
            DropIndex("UserAssignments", new[] { "User_Id" });
            DropIndex("UserAssignments", new[] { "Location_Id" });
            DropIndex("Events", new[] { "Integration_Id" });
            DropIndex("Events", new[] { "Kind_Id" });
            DropIndex("EventElements", new[] { "Integration_Id" });
            DropIndex("EventTemplates", new[] { "IntegrationTemplate_Id" });
            DropIndex("EventTemplates", new[] { "Kind_Id" });
            DropIndex("EventElementTemplates", new[] { "IntegrationTemplate_Id" });
            DropIndex("TemplateLocationKinds", new[] { "IntegrationTemplate_Id" });
            DropIndex("Integrations", new[] { "Site_Id" });
            DropIndex("Integrations", new[] { "Module_Id" });
            DropIndex("Integrations", new[] { "Template_Id" });
            DropIndex("LocationConditions", new[] { "Integration_Id" });
            DropIndex("LocationConditions", new[] { "Location_Id" });
            DropIndex("DeviceAddresses", new[] { "User_Id" });
            DropIndex("DeviceAddresses", new[] { "NumberPlan_Id" });
            DropIndex("DeviceAddresses", new[] { "Organization_Id" });
            DropIndex("DeviceAddresses", new[] { "DeviceTypeWithCategory_Id" });
            DropIndex("DeviceAddresses", new[] { "Site_Id" });
            DropIndex("Locations", new[] { "Site_Id" });
            DropIndex("Locations", new[] { "ParentId" });
            DropIndex("Organizations", new[] { "Site_Id" });
            DropIndex("Organizations", new[] { "ParentId" });
            DropIndex("UserKeyValueDatas", new[] { "UserId" });
            DropIndex("Users", new[] { "Site_Id" });
            DropIndex("Modules", new[] { "Site_Id" });
            DropIndex("ModuleCapabilities", new[] { "Module_Id" });
            DropIndex("DeviceTypeWithCategories", new[] { "Category_Id" });
            DropIndex("DeviceTypeWithCategories", new[] { "DeviceType_Id" });
            DropIndex("Categories", new[] { "Site_Id" });
            // DropForeignKey identifies a constraint from the dependent table, its column and the
            // principal table, so these three names must match those of the corresponding
            // AddForeignKey, or the drop fails.
            DropForeignKey("LocationConditionEventKinds", "EventKind_Id", "EventKinds");
            DropForeignKey("LocationConditionEventKinds", "LocationCondition_Id", "LocationConditions");
            DropForeignKey("EventLocations", "Location_Id", "Locations");
            DropForeignKey("EventLocations", "Event_Id", "Events");
            DropForeignKey("IntegrationOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("IntegrationOrganizations", "Integration_Id", "Integrations");
            DropForeignKey("GroupUsers", "User_Id", "Users");
            DropForeignKey("GroupUsers", "Group_Id", "Groups");
            DropForeignKey("OrganizationScopeOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("OrganizationScopeOrganizations", "OrganizationScope_Id", "OrganizationScopes");
            DropForeignKey("NumberPlanSites", "Site_Id", "Sites");
            DropForeignKey("NumberPlanSites", "NumberPlan_Id", "NumberPlans");
            DropForeignKey("OrganizationUsers", "User_Id", "Users");
            DropForeignKey("OrganizationUsers", "Organization_Id", "Organizations");
            DropForeignKey("LocationOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("LocationOrganizations", "Location_Id", "Locations");
            DropForeignKey("OrganizationScopeRoleAssociations", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("OrganizationScopeRoleAssociations", "OrganizationScope_Id", "OrganizationScopes");
            DropForeignKey("RoleAssociationGroups", "Group_Id", "Groups");
            DropForeignKey("RoleAssociationGroups", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("RoleRoleAssociations", "RoleAssociation_Id", "RoleAssociations");
            DropForeignKey("RoleRoleAssociations", "Role_Id", "Roles");
            DropForeignKey("ClaimRoles", "Role_Id", "Roles");
            DropForeignKey("ClaimRoles", "Claim_Id", "Claims");
            DropForeignKey("WorkShiftTemplateItems", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("WorkShiftAssignments", "DeviceAddress_Id", "DeviceAddresses");
            DropForeignKey("WorkShiftAssignments", "Team_Id", "Teams");
            DropForeignKey("WorkShiftAssignments", "User_Id", "Users");
            DropForeignKey("WorkShiftAssignments", "WorkShift_Id", "WorkShifts");
            DropForeignKey("AssignmentAreaOrganizations", "Organization_Id", "Organizations");
            DropForeignKey("AssignmentAreaOrganizations", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("SubscribeNotifications", "SubscribeTopic_Id", "SubscribeTopics");
            DropForeignKey("WorkShifts", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("Teams", "AssignmentArea_Id", "AssignmentAreas");
            DropForeignKey("UserAssignments", "Event_Id", "Events");
            DropForeignKey("UserAssignments", "WorkShift_Id", "WorkShifts");
            DropForeignKey("UserAssignments", "Team_Id", "Teams");
            DropForeignKey("UserAssignments", "DeviceAddress_Id", "DeviceAddresses");
            DropForeignKey("UserAssignments", "User_Id", "Users");
            DropForeignKey("UserAssignments", "Location_Id", "Locations");
            DropForeignKey("Events", "Integration_Id", "Integrations");
            DropForeignKey("Events", "Kind_Id", "EventKinds");
            DropForeignKey("EventElements", "Integration_Id", "Integrations");
            DropForeignKey("EventTemplates", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("EventTemplates", "Kind_Id", "EventKinds");
            DropForeignKey("EventElementTemplates", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("TemplateLocationKinds", "IntegrationTemplate_Id", "IntegrationTemplates");
            DropForeignKey("Integrations", "Site_Id", "Sites");
            DropForeignKey("Integrations", "Module_Id", "Modules");
            DropForeignKey("Integrations", "Template_Id", "IntegrationTemplates");
            DropForeignKey("LocationConditions", "Integration_Id", "Integrations");
            DropForeignKey("LocationConditions", "Location_Id", "Locations");
            DropForeignKey("DeviceAddresses", "User_Id", "Users");
            DropForeignKey("DeviceAddresses", "NumberPlan_Id", "NumberPlans");
            DropForeignKey("DeviceAddresses", "Organization_Id", "Organizations");
            DropForeignKey("DeviceAddresses", "DeviceTypeWithCategory_Id", "DeviceTypeWithCategories");
            DropForeignKey("DeviceAddresses", "Site_Id", "Sites");
            DropForeignKey("Locations", "Site_Id", "Sites");
            DropForeignKey("Locations", "ParentId", "Locations");
            DropForeignKey("Organizations", "Site_Id", "Sites");
            DropForeignKey("Organizations", "ParentId", "Organizations");
            DropForeignKey("UserKeyValueDatas", "UserId", "Users");
            DropForeignKey("Users", "Site_Id", "Sites");
            DropForeignKey("Modules", "Site_Id", "Sites");
            DropForeignKey("ModuleCapabilities", "Module_Id", "Modules");
            DropForeignKey("DeviceTypeWithCategories", "Category_Id", "Categories");
            DropForeignKey("DeviceTypeWithCategories", "DeviceType_Id", "DeviceTypes");
            DropForeignKey("Categories", "Site_Id", "Sites");
            // With all constraints already gone, the tables could be dropped in any order; here it
            // is Up's creation order reversed, so the join tables go first.
            DropTable("LocationConditionEventKinds");
            DropTable("EventLocations");
            DropTable("IntegrationOrganizations");
            DropTable("GroupUsers");
            DropTable("OrganizationScopeOrganizations");
            DropTable("NumberPlanSites");
            DropTable("OrganizationUsers");
            DropTable("LocationOrganizations");
            DropTable("OrganizationScopeRoleAssociations");
            DropTable("RoleAssociationGroups");
            DropTable("RoleRoleAssociations");
            DropTable("ClaimRoles");
            DropTable("Installations");
            DropTable("Licenses");
            DropTable("IntegrationModuleMappings");
            DropTable("ModuleSyncRuns");
            DropTable("SchemaVersion");
            DropTable("WorkShiftTemplateItems");
            DropTable("WorkShiftAssignments");
            DropTable("AssignmentAreaOrganizations");
            DropTable("ServerEndpoints");
            DropTable("SubscribeNotifications");
            DropTable("SubscribeTopics");
            DropTable("WorkShifts");
            DropTable("AssignmentAreas");
            DropTable("Teams");
            DropTable("UserAssignments");
            DropTable("Events");
            DropTable("EventElements");
            DropTable("EventKinds");
            DropTable("EventTemplates");
            DropTable("EventElementTemplates");
            DropTable("TemplateLocationKinds");
            DropTable("IntegrationTemplates");
            DropTable("Integrations");
            DropTable("LocationConditions");
            DropTable("NumberPlans");
            DropTable("DeviceAddresses");
            DropTable("Locations");
            DropTable("Organizations");
            DropTable("OrganizationScopes");
            DropTable("Claims");
            DropTable("Roles");
            DropTable("RoleAssociations");
            DropTable("Groups");
            DropTable("UserKeyValueDatas");
            DropTable("Users");
            DropTable("Modules");
            DropTable("ModuleCapabilities");
            DropTable("DeviceTypeWithCategories");
            DropTable("DeviceTypes");
            DropTable("Sites");
            DropTable("Categories");
        }

        /// <summary>
        /// Id is the key the migrations runner records in its history table once Up succeeds and
        /// uses to order this migration among others. Changing it after the migration has been
        /// applied makes the runner see it as not yet applied.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id => "201205150854521_Initial";

        /// <summary>
        /// Returns null, so no model snapshot is supplied for the state before this migration.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source => null;

        /// <summary>
        /// Target is the serialized model as it stood after this migration, read from the resources
        /// under the key Target. EF compares it with the current code-first model to decide whether
        /// model changes lack a migration, so it should describe the same model that Up produces.
        /// </summary>
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target => Resources.GetString("Target");
    }

}
