/*
 * Builds and tears down the database schema as an Entity Framework 6 code-based migration. Up
 * issues one CreateTable call per table, for unqualified tables and for the Configuration,
 * Content, DataServer, Log and ProductionPlanning schemas, and each call chains the table's
 * columns, primary key, foreign keys and indexes. Down reverses this. Up and Down share no state:
 * they only queue schema operations, which the migrations runner turns into SQL when the migration
 * is applied or reverted. Down removes foreign keys first, then indexes, then tables, so no table
 * is dropped while a constraint still points at it.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Each CreateTable takes the table name and a lambda that builds an anonymous object of
        /// column models; the property names become the column names. The key, foreign-key and
        /// index calls are then chained onto the result. A column given nullable: false becomes NOT
        /// NULL, and every other column is left nullable. A string with no maxLength maps to
        /// nvarchar(max) on SQL Server, which cannot be an index key. For that reason every string
        /// column here that is keyed or indexed carries maxLength: 128.
        /// </summary>
        public override void Up()
        {
            // Every row points at Profiles twice. Id_Profile cascades, so deleting profile 5 also
            // deletes each Authentication row whose Id_Profile is 5. ConfigurationProfileId does
            // not cascade, so deleting profile 7 fails while any row still has
            // ConfigurationProfileId 7. RowVersion is a SQL Server rowversion, which the server
            // rewrites on every update of the row, so it can serve as an optimistic-concurrency
            // token; many tables below carry the same column. PasswordHash is required but has no
            // length limit.
            CreateTable(
                "Authentication",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ConfigurationProfileId = c.Int(nullable: false),
                        UserName = c.String(nullable: false, maxLength: 128),
                        PasswordHash = c.String(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_Profile = c.Int(nullable: false),
                        UserAuthenticationLevel = c.Int(nullable: false),
                        AsaAuthLevel = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Profiles", t => t.ConfigurationProfileId, cascadeDelete: false)
                .ForeignKey("dbo.Profiles", t => t.Id_Profile, cascadeDelete: true)
                .Index(t => t.ConfigurationProfileId)
                .Index(t => t.Id_Profile);
            
            // Owner_Id is the only nullable int column in this table. Its foreign key to Users
            // does not cascade, so a profile may have no owner, but a user who still owns a
            // profile cannot be deleted. Id_Profile, Id_Type and the string columns carry no
            // foreign key, so the database checks none of their values. Each access flag is a NOT
            // NULL bit with no default, so every insert must supply it.
            CreateTable(
                "Profiles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ProfileName = c.String(),
                        CreationDate = c.DateTime(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        Id_Profile = c.Int(nullable: false),
                        AdministratorCanAccessByRest = c.Boolean(nullable: false),
                        AdministratorCanAccessDirectly = c.Boolean(nullable: false),
                        ObservationsAdministratorCanAccessByRest = c.Boolean(nullable: false),
                        ObservationsAdministratorCanAccessDirectly = c.Boolean(nullable: false),
                        ProductionPlanningAdministratorCanAccessByRest = c.Boolean(nullable: false),
                        ProductionPlanningAdministratorCanAccessDirectly = c.Boolean(nullable: false),
                        ResourcesAdministratorCanAccessByRest = c.Boolean(nullable: false),
                        ResourcesAdministratorCanAccessDirectly = c.Boolean(nullable: false),
                        UseAnonymous = c.Boolean(nullable: false),
                        Owner_Id = c.Int(),
                        LogicalDeviceId = c.String(),
                        ExternalId = c.String(),
                        ObjectUri = c.String(),
                        Id_Type = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Users", t => t.Owner_Id)
                .Index(t => t.Owner_Id);
            
            // Join table pairing Profiles with Features. The composite primary key lets each
            // (Profile_Id, Feature_Id) pair appear once, so inserting profile 2 with feature 9 a
            // second time fails. Neither foreign key cascades, so a profile or feature still
            // listed here cannot be deleted. The separate Feature_Id index serves lookups from the
            // feature side, which the key, led by Profile_Id, does not cover.
            CreateTable(
                "ExcludedFeaturesPerProfile",
                c => new
                    {
                        Profile_Id = c.Int(nullable: false),
                        Feature_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Profile_Id, t.Feature_Id })
                .ForeignKey("dbo.Profiles", t => t.Profile_Id)
                .ForeignKey("dbo.Features", t => t.Feature_Id)
                .Index(t => t.Profile_Id)
                .Index(t => t.Feature_Id);
            
            // Features has no RowVersion. ExternalId is a required Guid with no unique index, so
            // the database does not stop two rows from sharing one. FeatureType is stored as a
            // plain int with no range check.
            CreateTable(
                "Features",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ExternalId = c.Guid(nullable: false),
                        FeatureType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Same shape and rules as ExcludedFeaturesPerProfile: one row per profile-feature
            // pair, with no cascade on either side. The schema does not stop the same pair from
            // appearing both here and in the excluded table.
            CreateTable(
                "LicensedFeaturesPerProfile",
                c => new
                    {
                        Profile_Id = c.Int(nullable: false),
                        Feature_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Profile_Id, t.Feature_Id })
                .ForeignKey("dbo.Profiles", t => t.Profile_Id)
                .ForeignKey("dbo.Features", t => t.Feature_Id)
                .Index(t => t.Profile_Id)
                .Index(t => t.Feature_Id);
            
            // FullName, Domain and UserName are capped at 128 characters, so SQL Server rejects a
            // longer value on insert or update. None of them is unique, so two rows may share the
            // same UserName. The references from Profiles.Owner_Id do not cascade, so a user who
            // owns a profile cannot be removed.
            CreateTable(
                "Users",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        FullName = c.String(maxLength: 128),
                        ObjectUri = c.String(),
                        ExternalId = c.String(),
                        Domain = c.String(maxLength: 128),
                        UserName = c.String(maxLength: 128),
                        CreationDate = c.DateTime(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each row is identified both by the identity Id and by a required Guid ExternalId,
            // and nothing makes ExternalId unique. Value is unbounded text. No other table in this
            // migration holds a foreign key to this one.
            CreateTable(
                "Configuration.ConfigurationProfiles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        Value = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CI = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // ParentNodeName and Children are plain strings rather than foreign keys, so the
            // database neither checks nor cascades any node they name. ConfigurationProfileId and
            // ConfigurationSelectorId are required Guids with no foreign key, and UserScope and
            // GlobalScope are optional Guids. No index is declared beyond the primary key, so
            // lookups by Name scan the table.
            CreateTable(
                "Configuration.Nodes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Description = c.String(),
                        ParentNodeName = c.String(),
                        Children = c.String(),
                        VirtualDevice = c.String(),
                        HasConfiguration = c.Boolean(nullable: false),
                        ConfigurationProfileId = c.Guid(nullable: false),
                        ConfigurationSelectorId = c.Guid(nullable: false),
                        UserScope = c.Guid(),
                        GlobalScope = c.Guid(),
                        LastOperation = c.DateTime(nullable: false),
                        CI = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Key, Values and DefaultValue are optional, unbounded strings, and the schema does
            // not relate them to each other. Nothing here keeps Name or Key unique.
            CreateTable(
                "Configuration.Selectors",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Description = c.String(),
                        Key = c.String(),
                        Values = c.String(),
                        DefaultValue = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CI = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // IX_URI is a unique index on the nullable URI column. Two rows cannot share a URI,
            // and in SQL Server only one row may have a NULL URI. The 128-character cap on URI is
            // what keeps it usable as an index key. Owner_Id and Id_ContainerWithLock are both
            // required and point back into Contents itself without cascade. As a result, a row
            // that another row names in either column cannot be deleted until that reference
            // changes. Value holds bytes as varbinary(max).
            CreateTable(
                "Content.Contents",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        URI = c.String(maxLength: 128),
                        Type = c.Int(nullable: false),
                        Value = c.Binary(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Owner_Id = c.Int(nullable: false),
                        Retain = c.Boolean(nullable: false),
                        DeleteAfterExport = c.Boolean(nullable: false),
                        FileName = c.String(),
                        Id_ContainerWithLock = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Content.Contents", t => t.Owner_Id)
                .ForeignKey("Content.Contents", t => t.Id_ContainerWithLock, cascadeDelete: false)
                .Index(t => t.URI, unique: true, name: "IX_URI")
                .Index(t => t.Owner_Id)
                .Index(t => t.Id_ContainerWithLock);
            
            // Each metadata row belongs to one Contents row through Id_Content, and that key
            // cascades: deleting content 4 deletes its metadata rows as well. Id_ContainerWithLock
            // also points at Contents but without cascade, so a content row named there blocks its
            // own deletion. Key is capped at 128 characters but has no index.
            CreateTable(
                "Content.Metadatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Key = c.String(maxLength: 128),
                        Value = c.String(),
                        Retain = c.Boolean(nullable: false),
                        DeleteAfterExport = c.Boolean(nullable: false),
                        Id_Content = c.Int(nullable: false),
                        Id_ContainerWithLock = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Content.Contents", t => t.Id_Content, cascadeDelete: true)
                .ForeignKey("Content.Contents", t => t.Id_ContainerWithLock, cascadeDelete: false)
                .Index(t => t.Id_Content)
                .Index(t => t.Id_ContainerWithLock);
            
            // Actions are referenced by EntryAction with cascade and by Sessions.PreviousAction_Id
            // without it. So deleting action 3 removes the EntryAction rows that point at it, but
            // fails while any session still has PreviousAction_Id 3.
            CreateTable(
                "DataServer.Actions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The only reference into this table comes from EntryParameters.Id_Parameter, which
            // cascades. Deleting a parameter therefore also deletes every EntryParameters row that
            // points at it.
            CreateTable(
                "DataServer.Parameters",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Value = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The key column is SessionId rather than Id. PreviousSessionId is a nullable int with
            // no foreign key, so the database does not check that it names an existing session.
            // PreviousAction_Id is optional; when it is set, it must name an existing
            // DataServer.Actions row.
            CreateTable(
                "DataServer.Sessions",
                c => new
                    {
                        SessionId = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        PreviousSessionId = c.Int(),
                        PreviousAction_Id = c.Int(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_CreationDate = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.SessionId)
                .ForeignKey("DataServer.Sessions", t => t.SessionId)
                .ForeignKey("DataServer.Actions", t => t.PreviousAction_Id)
                .Index(t => t.SessionId)
                .Index(t => t.PreviousAction_Id);
            
            // Each entry requires an existing DataServer.Sessions row through Session_Id. That key
            // does not cascade, so a session that still has entries cannot be deleted until the
            // entries are removed.
            CreateTable(
                "DataServer.Entries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Session_Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("DataServer.Sessions", t => t.Session_Id)
                .Index(t => t.Session_Id);
            
            // EntryAction has no RowVersion, unlike its sibling EntryParameters. Deleting an
            // action cascades here and removes the matching rows. Deleting an entry that still has
            // rows here fails, because Entry_Id does not cascade.
            CreateTable(
                "DataServer.EntryAction",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Entry_Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        Id_Action = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("DataServer.Entries", t => t.Entry_Id)
                .ForeignKey("DataServer.Actions", t => t.Id_Action, cascadeDelete: true)
                .Index(t => t.Entry_Id)
                .Index(t => t.Id_Action);
            
            // Mirrors EntryAction, with Parameters in place of Actions: Id_Parameter cascades,
            // while Entry_Id blocks deletion. The key is the identity Id rather than the
            // (Entry_Id, Id_Parameter) pair, so nothing stops one entry from linking the same
            // parameter twice.
            CreateTable(
                "DataServer.EntryParameters",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Entry_Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_Parameter = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("DataServer.Entries", t => t.Entry_Id)
                .ForeignKey("DataServer.Parameters", t => t.Id_Parameter, cascadeDelete: true)
                .Index(t => t.Entry_Id)
                .Index(t => t.Id_Parameter);
            
            // Each criterion belongs to one Log.Nodes row through the int column Id_NodeName. The
            // cascade removes a node's criteria when the node is deleted. Severity is a required
            // int with no range check. EmailGroupName, MasterName, Source and Topic are optional,
            // unbounded strings.
            CreateTable(
                "Log.LogSubscriptionCriterias",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Id_NodeName = c.Int(nullable: false),
                        Severity = c.Int(nullable: false),
                        EmailGroupName = c.String(),
                        MasterName = c.String(),
                        Source = c.String(),
                        Topic = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Log.Nodes", t => t.Id_NodeName, cascadeDelete: true)
                .Index(t => t.Id_NodeName);
            
            // Name and ReferenceTemplate each have a unique index and are capped at 128
            // characters. Both are nullable, so in SQL Server at most one node can have a NULL
            // Name, and at most one a NULL ReferenceTemplate. Id_Data optionally points at a
            // Log.ScriptNodeDatas row, and that table's key points back here, so the two tables
            // reference each other.
            CreateTable(
                "Log.Nodes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(maxLength: 128),
                        State = c.Int(nullable: false),
                        ReferenceTemplate = c.String(maxLength: 128),
                        Id_Data = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Log.ScriptNodeDatas", t => t.Id_Data)
                .Index(t => t.Name, unique: true, name: "IX_NODENAME")
                .Index(t => t.ReferenceTemplate, unique: true, name: "IX_REFERENCETEMPLATE")
                .Index(t => t.Id_Data);
            
            // Id is not an identity column. It is both the primary key and a foreign key to
            // Log.Nodes, so a script row must take the Id of an existing node, and each node has
            // at most one script row. No separate index is declared because the primary key
            // already indexes Id.
            CreateTable(
                "Log.ScriptNodeDatas",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Script = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Log.Nodes", t => t.Id);
            
            // Each session needs an existing node through Id_Node. That key does not cascade, so a
            // node that has sessions cannot be deleted, even though its subscription criteria
            // would cascade away. Type is a required int.
            CreateTable(
                "Log.Sessions",
                c => new
                    {
                        SessionId = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        Id_Node = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.SessionId)
                .ForeignKey("Log.Nodes", t => t.Id_Node)
                .Index(t => t.Id_Node);
            
            // The key column is EntryId. SessionId must name an existing Log.Sessions row, and it
            // blocks deletion of that session. Id_MessageFromUserActionEntry is optional; when it
            // is set, it must name an existing MessageFromUserActionEntries row.
            CreateTable(
                "Log.Entries",
                c => new
                    {
                        EntryId = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        SessionId = c.Int(nullable: false),
                        Severity = c.Int(nullable: false),
                        Message = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_MessageFromUserActionEntry = c.Int(),
                    })
                .PrimaryKey(t => t.EntryId)
                .ForeignKey("Log.Sessions", t => t.SessionId)
                .ForeignKey("Log.MessageFromUserActionEntries", t => t.Id_MessageFromUserActionEntry)
                .Index(t => t.SessionId)
                .Index(t => t.Id_MessageFromUserActionEntry);
            
            // Id_UserOperator, Id_Person and Id_Entry are required ints, but they carry no foreign
            // keys, so the database does not check what they name. The only link the schema
            // enforces runs the other way, from Log.Entries into this table.
            CreateTable(
                "Log.MessageFromUserActionEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        URI = c.String(),
                        Description = c.String(),
                        CI = c.Int(nullable: false),
                        Id_UserOperator = c.Int(nullable: false),
                        Id_Person = c.Int(nullable: false),
                        Id_Entry = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each row requires a HardwareAssistantFixedDatas row through ResourceFixedData_Id,
            // with no cascade, so fixed data in use here cannot be deleted. Locationm and Location
            // are optional doubles, while Latitude is required.
            CreateTable(
                "ProductionPlanning.AutomaticWeatherStations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ResourceFixedData_Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Locationm = c.Double(),
                        Location = c.Double(),
                        Latitude = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.ResourceFixedData_Id)
                .Index(t => t.ResourceFixedData_Id);
            
            // Central table of the ProductionPlanning schema. Many tables below either reference
            // its Id through a column or reuse its Id as their own key. Of those references, only
            // Assistants.Id_FixedDatas cascades; every other one blocks, so deleting a fixed-data
            // row fails while any of them still points at it. ConfigurationProfileId here is a
            // Guid with no foreign key.
            CreateTable(
                "ProductionPlanning.HardwareAssistantFixedDatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Description = c.String(),
                        ConfigurationProfileId = c.Guid(nullable: false),
                        HardwareAssistantConfiguration_NodeName = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Mount_Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Id is a foreign key to both ControllableMounts and HardwareAssistantFixedDatas. So
            // an AutomatedMounts row with Id 3 needs ControllableMounts 3 and fixed data 3 to
            // exist. Through ControllableMounts and Mounts, it also needs Assistants 3. No extra
            // index is declared, since the primary key already covers Id.
            CreateTable(
                "ProductionPlanning.AutomatedMounts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.ControllableMounts", t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Same pattern one level up: Id must exist in both Mounts and
            // HardwareAssistantFixedDatas. Neither reference cascades, so a Mounts row cannot be
            // removed while a ControllableMounts row shares its Id.
            CreateTable(
                "ProductionPlanning.ControllableMounts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Mounts", t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Id is not an identity column: it takes the Id of an existing Assistants row, so
            // there is at most one mount per assistant. The column groups prefixed ParkPosition_,
            // Settling_, ConfigurationLocation_ and AlignmentModel_ are all required, so every
            // mount row must supply each of their values. MountType and Id_Type are required ints.
            CreateTable(
                "ProductionPlanning.Mounts",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        ParkPosition_Altitude = c.Double(nullable: false),
                        ParkPosition_Azimuth = c.Double(nullable: false),
                        Settling_Altitude = c.Double(nullable: false),
                        Settling_Azimuth = c.Double(nullable: false),
                        ConfigurationLocation_Longitude = c.Double(nullable: false),
                        ConfigurationLocation_Latitud = c.Double(nullable: false),
                        ConfigurationLocation_PolarEccentricity = c.Double(nullable: false),
                        ConfigurationLocation_Altitude = c.Double(nullable: false),
                        AlignmentModel_InitialAzimuth = c.Double(nullable: false),
                        AlignmentModel_InitialAltitude = c.Double(nullable: false),
                        AlignmentModel_InDec = c.Boolean(nullable: false),
                        AlignmentModel_DecHemisphereSideOfPier = c.Boolean(nullable: false),
                        AlignmentModel_InRa = c.Boolean(nullable: false),
                        AlignmentModel_RaHemisphereSideOfPier = c.Boolean(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        MountType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Assistants", t => t.Id);
            
            // Keyed by TypeName, a required string capped at 128 characters so that it can serve
            // as the primary key; two bindings cannot share a type name. MinInstances,
            // MaxInstances and Hits are required ints with no check tying them together, so the
            // database accepts a MinInstances larger than MaxInstances.
            CreateTable(
                "ProductionPlanning.Binding",
                c => new
                    {
                        TypeName = c.String(nullable: false, maxLength: 128),
                        ImplementationType = c.String(),
                        Annotation = c.String(),
                        MinInstances = c.Int(nullable: false),
                        MaxInstances = c.Int(nullable: false),
                        Hits = c.Int(nullable: false),
                        Id_Count = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TypeName);
            
            // Self-join on Binding: each row links a master binding to a related one by type name.
            // The composite key allows each ordered pair once, so (A, B) and (B, A) are two
            // distinct rows, and (A, A) is not rejected. Neither reference cascades, so a binding
            // named by any dependency cannot be deleted.
            CreateTable(
                "ProductionPlanning.Dependencies",
                c => new
                    {
                        Id_MasterBindingTypeName = c.String(nullable: false, maxLength: 128),
                        Id_RelatedBindingTypeName = c.String(nullable: false, maxLength: 128),
                    })
                .PrimaryKey(t => new { t.Id_MasterBindingTypeName, t.Id_RelatedBindingTypeName })
                .ForeignKey("ProductionPlanning.Binding", t => t.Id_MasterBindingTypeName)
                .ForeignKey("ProductionPlanning.Binding", t => t.Id_RelatedBindingTypeName)
                .Index(t => t.Id_MasterBindingTypeName)
                .Index(t => t.Id_RelatedBindingTypeName);
            
            // Id is shared with Assistants: a guest row with Id 6 requires Assistants row 6, and
            // that assistant cannot be deleted while the guest exists.
            CreateTable(
                "ProductionPlanning.Guests",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Assistants", t => t.Id);
            
            // Id_FixedDatas is the only cascading reference into HardwareAssistantFixedDatas:
            // deleting fixed data 2 deletes every assistant whose Id_FixedDatas is 2. That delete
            // still fails if one of those assistants is referenced from Mounts, Guests or
            // LinePaperRecorders, none of which cascade.
            CreateTable(
                "ProductionPlanning.Assistants",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Description = c.String(),
                        Id_FixedDatas = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id_FixedDatas, cascadeDelete: true)
                .Index(t => t.Id_FixedDatas);
            
            // Each recorder needs an existing assistant through Assistant_Id, with no cascade.
            // Id_Name is an optional, unbounded string and is not part of any key or index.
            CreateTable(
                "ProductionPlanning.LinePaperRecorders",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Assistant_Id = c.Int(nullable: false),
                        Id_Name = c.String(),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Assistants", t => t.Assistant_Id)
                .Index(t => t.Assistant_Id);
            
            // Each row shares its Id with a HardwareAssistantFixedDatas row and adds only the two
            // required dates. Id is not an identity column, so the caller must supply it.
            CreateTable(
                "ProductionPlanning.MessageFactoryFixedDatas",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Same shared-key shape as MessageFactoryFixedDatas: the caller supplies Id, and it
            // must already exist in HardwareAssistantFixedDatas.
            CreateTable(
                "ProductionPlanning.RestNodeConfigurations",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Id_TargetLocation must name an existing HardwareAssistantFixedDatas row and does not
            // cascade. The X/Y and From/To columns are nullable ints, so either half of a pair can
            // be missing on its own. The database does not check that ApertureRange_From stays at
            // or below ApertureRange_To. PostureUpdateInterval is a required double.
            CreateTable(
                "ProductionPlanning.ServiceConfigurations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Id_TargetLocation = c.Int(nullable: false),
                        AlarmAcknowledgeTime = c.Int(nullable: false),
                        AlarmResponse = c.Int(nullable: false),
                        AlarmResponseTime = c.Int(nullable: false),
                        PostureUpdateInterval = c.Double(nullable: false),
                        PredictiveDifferentialRefractionComputing = c.Boolean(nullable: false),
                        PostureProfile = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        PxPy_X = c.Int(),
                        PxPy_Y = c.Int(),
                        XApplication_X = c.Int(),
                        XApplication_Y = c.Int(),
                        ApertureRange_From = c.Int(),
                        ApertureRange_To = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id_TargetLocation)
                .Index(t => t.Id_TargetLocation);
            
            // The caller supplies Id, and it is shared with HardwareAssistantFixedDatas.
            // Binding_Switchs links switches to bindings and blocks deletion of any switch that is
            // still linked.
            CreateTable(
                "ProductionPlanning.Switchs",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Unlike HardwareAssistantFixedDatas, this table references no other table. Its rows
            // are tied to bindings only through Binding_VirtualAssistants. InstanceCounter is a
            // required int with no default, so every insert must supply it.
            CreateTable(
                "ProductionPlanning.VirtualAssistantFixedDatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ExternalId = c.Guid(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Description = c.String(),
                        InstanceCounter = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Mount_Name = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Join table between Binding and VirtualAssistantFixedDatas. The composite key allows
            // each (Binding_TypeName, VirtualAssistant_Id) pair once. Neither side cascades, so
            // neither end can be deleted while it is still linked.
            CreateTable(
                "ProductionPlanning.Binding_VirtualAssistants",
                c => new
                    {
                        Binding_TypeName = c.String(nullable: false, maxLength: 128),
                        VirtualAssistant_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Binding_TypeName, t.VirtualAssistant_Id })
                .ForeignKey("ProductionPlanning.Binding", t => t.Binding_TypeName)
                .ForeignKey("ProductionPlanning.VirtualAssistantFixedDatas", t => t.VirtualAssistant_Id)
                .Index(t => t.Binding_TypeName)
                .Index(t => t.VirtualAssistant_Id);
            
            // Id must also exist in Cameras, so each row extends one camera. Cameras in turn
            // shares its Id with HardwareAssistantFixedDatas, so a row here with Id 5 needs
            // Cameras 5 and fixed data 5.
            CreateTable(
                "ProductionPlanning.NonControllableCameras",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Cameras", t => t.Id);
            
            // Columns declared with c.Short map to smallint, so BayNumber, BinX, BinY, BitDepth,
            // MaxBinX and MaxBinY hold at most 32767. Columns declared with c.Single map to real,
            // a 4-byte float. Every column except Name is required. Id is supplied rather than
            // generated, and it must match a HardwareAssistantFixedDatas row.
            CreateTable(
                "ProductionPlanning.Cameras",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        BayNumber = c.Short(nullable: false),
                        BinX = c.Short(nullable: false),
                        BinY = c.Short(nullable: false),
                        BitDepth = c.Short(nullable: false),
                        CameraXSize = c.Int(nullable: false),
                        ElectronPerADU = c.Single(nullable: false),
                        PixelSizeX = c.Single(nullable: false),
                        NumX = c.Int(nullable: false),
                        PreExposureFlush = c.Boolean(nullable: false),
                        SensorType = c.Int(nullable: false),
                        StartX = c.Int(nullable: false),
                        StartY = c.Int(nullable: false),
                        SubExposureDuration = c.Double(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        CameraYSize = c.Int(nullable: false),
                        CanAbortExposure = c.Boolean(nullable: false),
                        CanAsymmetricBin = c.Boolean(nullable: false),
                        CanGetCoolerPower = c.Boolean(nullable: false),
                        CoolerOn = c.Boolean(nullable: false),
                        MaxAdu = c.Int(nullable: false),
                        MaxBinX = c.Short(nullable: false),
                        MaxBinY = c.Short(nullable: false),
                        Name = c.String(),
                        NumY = c.Int(nullable: false),
                        PixelSizeY = c.Single(nullable: false),
                        TargetTemperatureControl = c.Single(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Like NonControllableCameras, each row extends the Cameras row with the same Id, and
            // that camera cannot be deleted while the row exists.
            CreateTable(
                "ProductionPlanning.OffAxisGuiders",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Cameras", t => t.Id);
            
            // Id must exist in HardwareAssistantFixedDatas. Focalm, Focal, Id_Type and
            // InstrumentType are all required ints with no range checks.
            CreateTable(
                "ProductionPlanning.FilterWheels",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Focalm = c.Int(nullable: false),
                        Focal = c.Int(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        InstrumentType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Minimal shared-key table holding only Id and the two dates. The caller supplies Id,
            // and it must match a HardwareAssistantFixedDatas row.
            CreateTable(
                "ProductionPlanning.Focusers",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Location is optional while Latitude is required, the same pairing as in
            // WeatherServers and AutomaticWeatherStations, but without the Locationm column. Id is
            // supplied and shared with HardwareAssistantFixedDatas.
            CreateTable(
                "ProductionPlanning.GPSs",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Location = c.Double(),
                        Latitude = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Id must match an existing HardwareAssistantFixedDatas row, which blocks deletion of
            // that row while the light source exists.
            CreateTable(
                "ProductionPlanning.LightSources",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Same shape as LightSources: Id plus the two required dates, tied to
            // HardwareAssistantFixedDatas without cascade.
            CreateTable(
                "ProductionPlanning.RecorderBarcodes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // WeatherServerType and Id_Type are required ints, and Latitude is required while
            // Locationm and Location are optional. Id is shared with HardwareAssistantFixedDatas.
            CreateTable(
                "ProductionPlanning.WeatherServers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                        Id_Type = c.Int(nullable: false),
                        Locationm = c.Double(),
                        Location = c.Double(),
                        Latitude = c.Double(nullable: false),
                        WeatherServerType = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Id must exist in Resources, which in turn shares its Id with
            // HardwareAssistantFixedDatas. So a weather station with Id 8 needs Resources 8 and
            // fixed data 8.
            CreateTable(
                "ProductionPlanning.WeatherStations",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.Resources", t => t.Id);
            
            // Resources is referenced by WeatherStations through Id and by the two profile tables
            // below through ResourceId. None of these references cascade, so a resource still
            // named in any of them cannot be deleted.
            CreateTable(
                "ProductionPlanning.Resources",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.HardwareAssistantFixedDatas", t => t.Id);
            
            // Third level of the chain: Id must exist in WeatherStations, and therefore also in
            // Resources and HardwareAssistantFixedDatas. Deleting any of those rows fails while
            // this row exists.
            CreateTable(
                "ProductionPlanning.AdaI2cRain",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        LastOperation = c.DateTime(nullable: false),
                        CreationDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("ProductionPlanning.WeatherStations", t => t.Id);
            
            // Pairs a resource with a profile number, and the composite key allows each pair once.
            // Only ResourceId has a foreign key, so ProfileId is not checked against Profiles or
            // any other table, and a row can name a profile that does not exist.
            CreateTable(
                "ProductionPlanning.ProfileInstalledResources",
                c => new
                    {
                        ResourceId = c.Int(nullable: false),
                        ProfileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ResourceId, t.ProfileId })
                .ForeignKey("ProductionPlanning.Resources", t => t.ResourceId)
                .Index(t => t.ResourceId);
            
            // Same shape and rules as ProfileInstalledResources. A pair may be present in one of
            // these two tables and absent from the other.
            CreateTable(
                "ProductionPlanning.ProfileRestResourceExposures",
                c => new
                    {
                        ResourceId = c.Int(nullable: false),
                        ProfileId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ResourceId, t.ProfileId })
                .ForeignKey("ProductionPlanning.Resources", t => t.ResourceId)
                .Index(t => t.ResourceId);
            
            // Join table between Binding and Switchs, with the same one-row-per-pair key and the
            // same non-cascading references as Binding_VirtualAssistants.
            CreateTable(
                "ProductionPlanning.Binding_Switchs",
                c => new
                    {
                        Binding_TypeName = c.String(nullable: false, maxLength: 128),
                        Switch_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Binding_TypeName, t.Switch_Id })
                .ForeignKey("ProductionPlanning.Binding", t => t.Binding_TypeName)
                .ForeignKey("ProductionPlanning.Switchs", t => t.Switch_Id)
                .Index(t => t.Binding_TypeName)
                .Index(t => t.Switch_Id);
            
        }
        
        /// <summary>
        /// Reverts Up in three phases: drop the foreign keys, then the indexes, then the tables.
        /// Each DropForeignKey names the dependent table, its column and the principal table, and
        /// EF derives the constraint name from those three values.
        /// </summary>
        public override void Down()
        {
            // Foreign keys come off first because SQL Server will not drop a table that a foreign
            // key still refers to. Once they are gone, the tables below can go in any order,
            // including Log.Nodes and Log.ScriptNodeDatas, which reference each other.
            DropForeignKey("ProductionPlanning.Binding_Switchs", "Switch_Id", "ProductionPlanning.Switchs");
            DropForeignKey("ProductionPlanning.Binding_Switchs", "Binding_TypeName", "ProductionPlanning.Binding");
            DropForeignKey("ProductionPlanning.Binding_VirtualAssistants", "VirtualAssistant_Id", "ProductionPlanning.VirtualAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.Binding_VirtualAssistants", "Binding_TypeName", "ProductionPlanning.Binding");
            DropForeignKey("ProductionPlanning.Switchs", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.Guests", "Id", "ProductionPlanning.Assistants");
            DropForeignKey("ProductionPlanning.Assistants", "Id_FixedDatas", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.ServiceConfigurations", "Id_TargetLocation", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.RestNodeConfigurations", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.MessageFactoryFixedDatas", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.OffAxisGuiders", "Id", "ProductionPlanning.Cameras");
            DropForeignKey("ProductionPlanning.Cameras", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.NonControllableCameras", "Id", "ProductionPlanning.Cameras");
            // WeatherStations' key to Resources and Resources' key to HardwareAssistantFixedDatas
            // are both removed here, which frees the whole chain from AdaI2cRain down to the
            // fixed-data table.
            DropForeignKey("ProductionPlanning.WeatherStations", "Id", "ProductionPlanning.Resources");
            DropForeignKey("ProductionPlanning.Resources", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.WeatherServers", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.ProfileRestResourceExposures", "ResourceId", "ProductionPlanning.Resources");
            DropForeignKey("ProductionPlanning.ProfileInstalledResources", "ResourceId", "ProductionPlanning.Resources");
            DropForeignKey("ProductionPlanning.LightSources", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.LinePaperRecorders", "Assistant_Id", "ProductionPlanning.Assistants");
            DropForeignKey("ProductionPlanning.FilterWheels", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.Focusers", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.RecorderBarcodes", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.GPSs", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.AdaI2cRain", "Id", "ProductionPlanning.WeatherStations");
            DropForeignKey("ProductionPlanning.Dependencies", "Id_RelatedBindingTypeName", "ProductionPlanning.Binding");
            DropForeignKey("ProductionPlanning.Dependencies", "Id_MasterBindingTypeName", "ProductionPlanning.Binding");
            DropForeignKey("ProductionPlanning.AutomaticWeatherStations", "ResourceFixedData_Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.Mounts", "Id", "ProductionPlanning.Assistants");
            DropForeignKey("ProductionPlanning.AutomatedMounts", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            // AutomatedMounts and ControllableMounts each hold two foreign keys on the same Id
            // column. Each key is therefore told apart by its principal table as well as its
            // column.
            DropForeignKey("ProductionPlanning.AutomatedMounts", "Id", "ProductionPlanning.ControllableMounts");
            DropForeignKey("ProductionPlanning.ControllableMounts", "Id", "ProductionPlanning.HardwareAssistantFixedDatas");
            DropForeignKey("ProductionPlanning.ControllableMounts", "Id", "ProductionPlanning.Mounts");
            DropForeignKey("Log.Entries", "Id_MessageFromUserActionEntry", "Log.MessageFromUserActionEntries");
            DropForeignKey("Log.Sessions", "Id_Node", "Log.Nodes");
            DropForeignKey("Log.Entries", "SessionId", "Log.Sessions");
            DropForeignKey("Log.LogSubscriptionCriterias", "Id_NodeName", "Log.Nodes");
            // Both halves of the Log.Nodes and Log.ScriptNodeDatas cycle are removed here.
            // Dropping only one of them would leave the other blocking its principal table's drop.
            DropForeignKey("Log.Nodes", "Id_Data", "Log.ScriptNodeDatas");
            DropForeignKey("Log.ScriptNodeDatas", "Id", "Log.Nodes");
            DropForeignKey("DataServer.EntryParameters", "Id_Parameter", "DataServer.Parameters");
            DropForeignKey("DataServer.EntryParameters", "Entry_Id", "DataServer.Entries");
            DropForeignKey("DataServer.EntryAction", "Id_Action", "DataServer.Actions");
            DropForeignKey("DataServer.EntryAction", "Entry_Id", "DataServer.Entries");
            DropForeignKey("DataServer.Entries", "Session_Id", "DataServer.Sessions");
            DropForeignKey("DataServer.Sessions", "PreviousAction_Id", "DataServer.Actions");
            DropForeignKey("DataServer.Sessions", "SessionId", "DataServer.Sessions");
            DropForeignKey("Content.Contents", "Id_ContainerWithLock", "Content.Contents");
            DropForeignKey("Content.Metadatas", "Id_ContainerWithLock", "Content.Contents");
            DropForeignKey("Content.Metadatas", "Id_Content", "Content.Contents");
            DropForeignKey("Content.Contents", "Owner_Id", "Content.Contents");
            // Authentication's two keys to Profiles, on Id_Profile and on ConfigurationProfileId,
            // are dropped separately, one per column.
            DropForeignKey("Authentication", "Id_Profile", "Profiles");
            DropForeignKey("Profiles", "Owner_Id", "Users");
            DropForeignKey("LicensedFeaturesPerProfile", "Feature_Id", "Features");
            DropForeignKey("LicensedFeaturesPerProfile", "Profile_Id", "Profiles");
            DropForeignKey("ExcludedFeaturesPerProfile", "Feature_Id", "Features");
            DropForeignKey("ExcludedFeaturesPerProfile", "Profile_Id", "Profiles");
            DropForeignKey("Authentication", "ConfigurationProfileId", "Profiles");
            // Indexes given by a column list are found by EF's default name for those columns. The
            // three unique indexes that Up created with explicit names, IX_NODENAME,
            // IX_REFERENCETEMPLATE and IX_URI, are dropped by those names.
            DropIndex("ProductionPlanning.Binding_Switchs", new[] { "Switch_Id" });
            DropIndex("ProductionPlanning.Binding_Switchs", new[] { "Binding_TypeName" });
            DropIndex("ProductionPlanning.ProfileRestResourceExposures", new[] { "ResourceId" });
            DropIndex("ProductionPlanning.ProfileInstalledResources", new[] { "ResourceId" });
            DropIndex("ProductionPlanning.Binding_VirtualAssistants", new[] { "VirtualAssistant_Id" });
            DropIndex("ProductionPlanning.Binding_VirtualAssistants", new[] { "Binding_TypeName" });
            DropIndex("ProductionPlanning.AutomaticWeatherStations", new[] { "ResourceFixedData_Id" });
            DropIndex("ProductionPlanning.Assistants", new[] { "Id_FixedDatas" });
            DropIndex("ProductionPlanning.Dependencies", new[] { "Id_RelatedBindingTypeName" });
            DropIndex("ProductionPlanning.Dependencies", new[] { "Id_MasterBindingTypeName" });
            DropIndex("DataServer.EntryParameters", new[] { "Id_Parameter" });
            DropIndex("DataServer.EntryParameters", new[] { "Entry_Id" });
            DropIndex("DataServer.EntryAction", new[] { "Id_Action" });
            DropIndex("DataServer.EntryAction", new[] { "Entry_Id" });
            DropIndex("DataServer.Entries", new[] { "Session_Id" });
            DropIndex("DataServer.Sessions", new[] { "PreviousAction_Id" });
            DropIndex("DataServer.Sessions", new[] { "SessionId" });
            DropIndex("Log.Entries", new[] { "Id_MessageFromUserActionEntry" });
            DropIndex("Log.Entries", new[] { "SessionId" });
            DropIndex("Log.Sessions", new[] { "Id_Node" });
            DropIndex("Log.Nodes", new[] { "Id_Data" });
            DropIndex("Log.Nodes", "IX_REFERENCETEMPLATE");
            DropIndex("Log.Nodes", "IX_NODENAME");
            DropIndex("Log.LogSubscriptionCriterias", new[] { "Id_NodeName" });
            DropIndex("Content.Metadatas", new[] { "Id_ContainerWithLock" });
            DropIndex("Content.Metadatas", new[] { "Id_Content" });
            DropIndex("Content.Contents", new[] { "Id_ContainerWithLock" });
            DropIndex("Content.Contents", new[] { "Owner_Id" });
            DropIndex("Content.Contents", "IX_URI");
            DropIndex("ProductionPlanning.ServiceConfigurations", new[] { "Id_TargetLocation" });
            DropIndex("ProductionPlanning.LinePaperRecorders", new[] { "Assistant_Id" });
            // Tables go last. By this point none of them has an incoming foreign key, so SQL
            // Server does not depend on their order, and each drop discards the table's rows.
            DropTable("ProductionPlanning.Binding_Switchs");
            DropTable("ProductionPlanning.ProfileRestResourceExposures");
            DropTable("ProductionPlanning.ProfileInstalledResources");
            DropTable("ProductionPlanning.AdaI2cRain");
            DropTable("ProductionPlanning.Resources");
            DropTable("ProductionPlanning.WeatherStations");
            DropTable("ProductionPlanning.WeatherServers");
            DropTable("ProductionPlanning.RecorderBarcodes");
            DropTable("ProductionPlanning.LightSources");
            DropTable("ProductionPlanning.GPSs");
            DropTable("ProductionPlanning.Focusers");
            DropTable("ProductionPlanning.FilterWheels");
            DropTable("ProductionPlanning.OffAxisGuiders");
            DropTable("ProductionPlanning.Cameras");
            DropTable("ProductionPlanning.NonControllableCameras");
            DropTable("ProductionPlanning.Binding_VirtualAssistants");
            DropTable("ProductionPlanning.VirtualAssistantFixedDatas");
            DropTable("ProductionPlanning.Switchs");
            DropTable("ProductionPlanning.ServiceConfigurations");
            DropTable("ProductionPlanning.RestNodeConfigurations");
            DropTable("ProductionPlanning.MessageFactoryFixedDatas");
            DropTable("ProductionPlanning.LinePaperRecorders");
            DropTable("ProductionPlanning.Guests");
            DropTable("ProductionPlanning.Dependencies");
            DropTable("ProductionPlanning.Binding");
            DropTable("ProductionPlanning.Mounts");
            DropTable("ProductionPlanning.ControllableMounts");
            DropTable("ProductionPlanning.AutomatedMounts");
            DropTable("ProductionPlanning.AutomaticWeatherStations");
            DropTable("ProductionPlanning.Assistants");
            // HardwareAssistantFixedDatas, which many ProductionPlanning tables referenced, is
            // dropped only after those constraints were removed above.
            DropTable("ProductionPlanning.HardwareAssistantFixedDatas");
            DropTable("DataServer.EntryParameters");
            DropTable("DataServer.EntryAction");
            DropTable("DataServer.Entries");
            DropTable("DataServer.Sessions");
            DropTable("DataServer.Parameters");
            DropTable("DataServer.Actions");
            DropTable("Log.MessageFromUserActionEntries");
            DropTable("Log.Entries");
            DropTable("Log.Sessions");
            DropTable("Log.ScriptNodeDatas");
            DropTable("Log.Nodes");
            DropTable("Log.LogSubscriptionCriterias");
            DropTable("Content.Metadatas");
            DropTable("Content.Contents");
            DropTable("Configuration.Selectors");
            DropTable("Configuration.Nodes");
            DropTable("Configuration.ConfigurationProfiles");
            DropTable("Users");
            DropTable("LicensedFeaturesPerProfile");
            DropTable("Features");
            DropTable("ExcludedFeaturesPerProfile");
            DropTable("Profiles");
            // Authentication goes after Profiles, which it referenced twice. That order is
            // harmless because both of its keys were dropped at the start of Down.
            DropTable("Authentication");
        }
    }
}
