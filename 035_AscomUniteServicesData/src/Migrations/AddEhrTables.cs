/*
 * Replaces the single self-referencing EhrManagement.MessageFields table with a set of integration
 * tables and a parallel set of template tables. It also links Platform.ApiVersions to
 * Platform.ModuleApis through two new optional columns. Up removes the old table's self-reference,
 * creates fourteen tables with their keys, foreign keys and indexes, extends ApiVersions, and
 * drops MessageFields last. Down reverses this: it recreates MessageFields without constraints,
 * drops every foreign key and index Up added, then the columns and tables, and restores the old
 * index and self-reference last. Up and Down must stay mirror images, so each table, column, key
 * or index added to one needs its counterpart in the other.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddEhrTables : DbMigration
    {
        /// <summary>
        /// Applies the schema change. Order matters at both ends: the self-reference on
        /// MessageFields is removed before anything else, and that table is dropped only after
        /// every new table exists. This method copies no rows out of MessageFields, so its contents
        /// are gone once the final step runs.
        /// </summary>
        public override void Up()
        {
            // The self-referencing foreign key goes first and its index second; Down re-adds them
            // as its last two steps in the opposite order, index before key.
            DropForeignKey("EhrManagement.MessageFields", "MessageField_Id", "EhrManagement.MessageFields");
            DropIndex("EhrManagement.MessageFields", new[] { "MessageField_Id" });
            // Root of the integration tables; categories, elements, message fields, translation
            // tables and translation data all point here. RowVersion is a SQL Server rowversion
            // column: the server assigns it and changes it on every update, and timestamp: true
            // marks it as the concurrency token, so callers never write it. Integration_Id is
            // required and cascades, so deleting a StaffAllocation.Integrations row deletes its
            // EhrIntegrations rows. Template_Id is optional and does not cascade, so an
            // integration template still referenced here cannot be deleted.
            CreateTable(
                "EhrManagement.EhrIntegrations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        SafName = c.String(),
                        Port = c.Int(nullable: false),
                        Template_Id = c.Guid(),
                        Integration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.Template_Id)
                .ForeignKey("StaffAllocation.Integrations", t => t.Integration_Id, cascadeDelete: true)
                .Index(t => t.Template_Id)
                .Index(t => t.Integration_Id);
            
            // Each category belongs to exactly one integration through a required, cascading key.
            // TemplateId is a required Guid with no foreign key or index, so the database checks
            // it against no template table.
            CreateTable(
                "EhrManagement.EhrCategories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        TemplateId = c.Guid(nullable: false),
                        EhrIntegration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrations", t => t.EhrIntegration_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegration_Id);
            
            // Elements form a tree through the nullable ParentId, which references this same table
            // without cascade; a parent that still has children cannot be deleted until they are
            // removed or re-parented. Of the two required owner keys, only EhrCategory_Id
            // cascades; the direct key to EhrIntegrations does not. EhrCategoryTemplate_Id
            // optionally points at a category template, not at EhrCategories.
            CreateTable(
                "EhrManagement.EhrElements",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ElementId = c.String(),
                        Value = c.String(),
                        LimitationEndPointSecurity = c.Boolean(nullable: false),
                        IsSecured = c.Boolean(nullable: false),
                        LimitationPolicy = c.String(),
                        ParentId = c.Int(),
                        MinimumResponseTime = c.Int(nullable: false),
                        ElementTypeId = c.Guid(nullable: false),
                        IsConnector = c.Boolean(nullable: false),
                        EhrCategory_Id = c.Int(nullable: false),
                        EhrIntegration_Id = c.Int(nullable: false),
                        EhrCategoryTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrElements", t => t.ParentId)
                .ForeignKey("EhrManagement.EhrCategories", t => t.EhrCategory_Id, cascadeDelete: true)
                .ForeignKey("EhrManagement.EhrIntegrations", t => t.EhrIntegration_Id)
                .ForeignKey("EhrManagement.EhrCategoryTemplates", t => t.EhrCategoryTemplate_Id)
                .Index(t => t.ParentId)
                .Index(t => t.EhrCategory_Id)
                .Index(t => t.EhrIntegration_Id)
                .Index(t => t.EhrCategoryTemplate_Id);
            
            // A mapping may reference a message field, a translation table and an element, and all
            // three keys are nullable. Only the element key cascades. Deleting an element
            // therefore deletes its mappings, while a message field or translation table that a
            // mapping still uses cannot be deleted. DataType is a nullable int with no constraint
            // on its range.
            CreateTable(
                "EhrManagement.EhrMappings",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        DataType = c.Int(),
                        IsActive = c.Boolean(nullable: false),
                        PreProcessElement = c.String(),
                        PreProcessTable = c.String(),
                        MessageSegment = c.String(),
                        EhrMessageField_Id = c.Int(),
                        EhrTranslationTable_Id = c.Int(),
                        EhrElement_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrMessageFields", t => t.EhrMessageField_Id)
                .ForeignKey("EhrManagement.EhrTranslationTables", t => t.EhrTranslationTable_Id)
                .ForeignKey("EhrManagement.EhrElements", t => t.EhrElement_Id, cascadeDelete: true)
                .Index(t => t.EhrMessageField_Id)
                .Index(t => t.EhrTranslationTable_Id)
                .Index(t => t.EhrElement_Id);
            
            // Keeps the Name, Value and Interest columns of the old MessageFields and adds a
            // segment flag, a required owning integration and a template id. The old
            // MessageField_Id self-reference becomes ParentId, and that key does not cascade, so a
            // parent with children cannot be deleted directly. As in EhrCategories, no foreign key
            // checks TemplateId.
            CreateTable(
                "EhrManagement.EhrMessageFields",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Value = c.String(),
                        Interest = c.Boolean(nullable: false),
                        IsSegment = c.Boolean(nullable: false),
                        ParentId = c.Int(),
                        TemplateId = c.Guid(nullable: false),
                        EhrIntegration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrMessageFields", t => t.ParentId)
                .ForeignKey("EhrManagement.EhrIntegrations", t => t.EhrIntegration_Id, cascadeDelete: true)
                .Index(t => t.ParentId)
                .Index(t => t.EhrIntegration_Id);
            
            // Each translation table belongs to one integration and is deleted with it through the
            // cascading key. ActionType is a required Guid that no foreign key checks.
            CreateTable(
                "EhrManagement.EhrTranslationTables",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        TableName = c.String(),
                        ActionType = c.Guid(nullable: false),
                        EhrIntegration_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrations", t => t.EhrIntegration_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegration_Id);
            
            // Rows of a translation table, deleted together with that table through the cascading
            // key. The link to EhrIntegrations is optional and has no cascade, so a row can exist
            // with no integration at all.
            CreateTable(
                "EhrManagement.EhrTranslationDatas",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Key = c.String(),
                        Data = c.String(),
                        IsDefault = c.Boolean(nullable: false),
                        Description = c.String(),
                        TemplateId = c.Guid(nullable: false),
                        EhrIntegration_Id = c.Int(),
                        EhrTranslationTable_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrations", t => t.EhrIntegration_Id)
                .ForeignKey("EhrManagement.EhrTranslationTables", t => t.EhrTranslationTable_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegration_Id)
                .Index(t => t.EhrTranslationTable_Id);
            
            // Template tables use Guid keys with no identity, so the inserting code must supply
            // each Id. This table is the parent of every other template table and the target of
            // EhrIntegrations.Template_Id.
            CreateTable(
                "EhrManagement.EhrIntegrationTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        SafName = c.String(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Unlike EhrIntegrationTemplates, this table has no rowversion column. Its integration
            // template key is optional and cascades, so category templates are deleted with their
            // integration template.
            CreateTable(
                "EhrManagement.EhrCategoryTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        EhrIntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegrationTemplate_Id);
            
            // Mirrors EhrElements with Guid keys and no rowversion. ParentId builds a tree with no
            // cascade. EhrCategory_Id references EhrCategoryTemplates, not EhrCategories, and does
            // not cascade. Only the integration template key cascades.
            CreateTable(
                "EhrManagement.EhrElementTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ElementId = c.String(),
                        Value = c.String(),
                        LimitationEndPointSecurity = c.Boolean(nullable: false),
                        IsSecured = c.Boolean(nullable: false),
                        LimitationPolicy = c.String(),
                        ParentId = c.Guid(),
                        MinimumResponseTime = c.Int(nullable: false),
                        ElementTypeId = c.Guid(nullable: false),
                        IsConnector = c.Boolean(nullable: false),
                        EhrCategory_Id = c.Guid(),
                        EhrIntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrElementTemplates", t => t.ParentId)
                .ForeignKey("EhrManagement.EhrCategoryTemplates", t => t.EhrCategory_Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.ParentId)
                .Index(t => t.EhrCategory_Id)
                .Index(t => t.EhrIntegrationTemplate_Id);
            
            // Unlike the other template tables, its Id is an identity int that the database
            // generates. The integration template key is required and cascades. The message field,
            // translation table and element template columns are plain nullable Guids with no
            // foreign key or index, so their values are never checked against those tables.
            CreateTable(
                "EhrManagement.EhrMappingTemplates",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DataType = c.Int(),
                        IsActive = c.Boolean(nullable: false),
                        PreProcessElement = c.String(),
                        PreProcessTable = c.String(),
                        MessageSegment = c.String(),
                        EhrIntegrationTemplate_Id = c.Guid(nullable: false),
                        EhrMessageFieldTemplate_Id = c.Guid(),
                        EhrTranslationTableTemplate_Id = c.Guid(),
                        EhrElementTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegrationTemplate_Id);
            
            // Carries a rowversion and a self-referencing ParentId tree. Neither the parent key
            // nor the integration template key cascades, so deleting an integration template does
            // not remove these rows. Any row still pointing at that template makes the delete
            // fail.
            CreateTable(
                "EhrManagement.EhrMessageFieldTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(),
                        Value = c.String(),
                        Interest = c.Boolean(nullable: false),
                        IsSegment = c.Boolean(nullable: false),
                        ParentId = c.Guid(),
                        EhrIntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrMessageFieldTemplates", t => t.ParentId)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id)
                .Index(t => t.ParentId)
                .Index(t => t.EhrIntegrationTemplate_Id);
            
            // Optional, cascading link to the integration template, so table templates are deleted
            // with it.
            CreateTable(
                "EhrManagement.EhrTranslationTableTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        TableName = c.String(),
                        EhrIntegrationTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id, cascadeDelete: true)
                .Index(t => t.EhrIntegrationTemplate_Id);
            
            // Both keys are optional and neither cascades. A data template that still references a
            // table template or an integration template therefore blocks the deletion of either.
            CreateTable(
                "EhrManagement.EhrTranslationDataTemplates",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Key = c.String(),
                        Data = c.String(),
                        IsDefault = c.Boolean(nullable: false),
                        Description = c.String(),
                        EhrIntegrationTemplate_Id = c.Guid(),
                        EhrTranslationTableTemplate_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.EhrIntegrationTemplates", t => t.EhrIntegrationTemplate_Id)
                .ForeignKey("EhrManagement.EhrTranslationTableTemplates", t => t.EhrTranslationTableTemplate_Id)
                .Index(t => t.EhrIntegrationTemplate_Id)
                .Index(t => t.EhrTranslationTableTemplate_Id);
            
            // Both new columns are nullable ints, so existing ApiVersions rows get NULL and no
            // default value is needed.
            AddColumn("Platform.ApiVersions", "ModuleApiIntegrationEngine_Id", c => c.Int());
            AddColumn("Platform.ApiVersions", "ModuleApiTranslation_Id", c => c.Int());
            // The indexes come before the foreign keys on the same columns; Down drops the keys
            // first and then these indexes.
            CreateIndex("Platform.ApiVersions", "ModuleApiIntegrationEngine_Id");
            CreateIndex("Platform.ApiVersions", "ModuleApiTranslation_Id");
            // Both columns reference Platform.ModuleApis.Id without cascade, so a ModuleApis row
            // still referenced by either column cannot be deleted.
            AddForeignKey("Platform.ApiVersions", "ModuleApiIntegrationEngine_Id", "Platform.ModuleApis", "Id");
            AddForeignKey("Platform.ApiVersions", "ModuleApiTranslation_Id", "Platform.ModuleApis", "Id");
            // Dropped last, once its self-reference is gone and EhrMessageFields exists. Its rows
            // are not carried over into EhrMessageFields.
            DropTable("EhrManagement.MessageFields");
        }
        
        /// <summary>
        /// Reverts Up. Foreign keys go first, because SQL Server will not drop a table or column
        /// while a constraint on another table still refers to it. Indexes and the ApiVersions
        /// columns follow, then the fourteen tables, and MessageFields regains its index and
        /// self-reference last. The recreated MessageFields is empty, since nothing moves rows back
        /// from EhrMessageFields.
        /// </summary>
        public override void Down()
        {
            // Recreated with only its primary key. The index and self-referencing key are added at
            // the very end, mirroring Up, which removed them before anything else.
            CreateTable(
                "EhrManagement.MessageFields",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        Value = c.String(),
                        Interest = c.Boolean(nullable: false),
                        MessageField_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Drops the 27 foreign keys that Up declared, one for each ForeignKey or AddForeignKey
            // call there. A key added to Up without a matching line here could make the later
            // DropTable or DropColumn calls fail.
            DropForeignKey("EhrManagement.EhrIntegrations", "Integration_Id", "StaffAllocation.Integrations");
            DropForeignKey("EhrManagement.EhrIntegrations", "Template_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrTranslationTableTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrTranslationDataTemplates", "EhrTranslationTableTemplate_Id", "EhrManagement.EhrTranslationTableTemplates");
            DropForeignKey("EhrManagement.EhrTranslationDataTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrMessageFieldTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrMessageFieldTemplates", "ParentId", "EhrManagement.EhrMessageFieldTemplates");
            DropForeignKey("EhrManagement.EhrMappingTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrElementTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrElementTemplates", "EhrCategory_Id", "EhrManagement.EhrCategoryTemplates");
            DropForeignKey("EhrManagement.EhrElementTemplates", "ParentId", "EhrManagement.EhrElementTemplates");
            DropForeignKey("EhrManagement.EhrCategoryTemplates", "EhrIntegrationTemplate_Id", "EhrManagement.EhrIntegrationTemplates");
            DropForeignKey("EhrManagement.EhrElements", "EhrCategoryTemplate_Id", "EhrManagement.EhrCategoryTemplates");
            DropForeignKey("EhrManagement.EhrTranslationTables", "EhrIntegration_Id", "EhrManagement.EhrIntegrations");
            DropForeignKey("EhrManagement.EhrMessageFields", "EhrIntegration_Id", "EhrManagement.EhrIntegrations");
            DropForeignKey("EhrManagement.EhrElements", "EhrIntegration_Id", "EhrManagement.EhrIntegrations");
            DropForeignKey("EhrManagement.EhrCategories", "EhrIntegration_Id", "EhrManagement.EhrIntegrations");
            DropForeignKey("EhrManagement.EhrElements", "EhrCategory_Id", "EhrManagement.EhrCategories");
            DropForeignKey("EhrManagement.EhrMappings", "EhrElement_Id", "EhrManagement.EhrElements");
            DropForeignKey("EhrManagement.EhrTranslationDatas", "EhrTranslationTable_Id", "EhrManagement.EhrTranslationTables");
            DropForeignKey("EhrManagement.EhrTranslationDatas", "EhrIntegration_Id", "EhrManagement.EhrIntegrations");
            DropForeignKey("EhrManagement.EhrMappings", "EhrTranslationTable_Id", "EhrManagement.EhrTranslationTables");
            DropForeignKey("EhrManagement.EhrMappings", "EhrMessageField_Id", "EhrManagement.EhrMessageFields");
            DropForeignKey("EhrManagement.EhrMessageFields", "ParentId", "EhrManagement.EhrMessageFields");
            DropForeignKey("EhrManagement.EhrElements", "ParentId", "EhrManagement.EhrElements");
            DropForeignKey("Platform.ApiVersions", "ModuleApiTranslation_Id", "Platform.ModuleApis");
            DropForeignKey("Platform.ApiVersions", "ModuleApiIntegrationEngine_Id", "Platform.ModuleApis");
            // Drops the 27 indexes Up created, after the keys that use them and before the tables
            // and columns they sit on.
            DropIndex("EhrManagement.EhrTranslationDataTemplates", new[] { "EhrTranslationTableTemplate_Id" });
            DropIndex("EhrManagement.EhrTranslationDataTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrTranslationTableTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrMessageFieldTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrMessageFieldTemplates", new[] { "ParentId" });
            DropIndex("EhrManagement.EhrMappingTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrElementTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrElementTemplates", new[] { "EhrCategory_Id" });
            DropIndex("EhrManagement.EhrElementTemplates", new[] { "ParentId" });
            DropIndex("EhrManagement.EhrCategoryTemplates", new[] { "EhrIntegrationTemplate_Id" });
            DropIndex("EhrManagement.EhrTranslationDatas", new[] { "EhrTranslationTable_Id" });
            DropIndex("EhrManagement.EhrTranslationDatas", new[] { "EhrIntegration_Id" });
            DropIndex("EhrManagement.EhrTranslationTables", new[] { "EhrIntegration_Id" });
            DropIndex("EhrManagement.EhrMessageFields", new[] { "EhrIntegration_Id" });
            DropIndex("EhrManagement.EhrMessageFields", new[] { "ParentId" });
            DropIndex("EhrManagement.EhrMappings", new[] { "EhrElement_Id" });
            DropIndex("EhrManagement.EhrMappings", new[] { "EhrTranslationTable_Id" });
            DropIndex("EhrManagement.EhrMappings", new[] { "EhrMessageField_Id" });
            DropIndex("EhrManagement.EhrElements", new[] { "EhrCategoryTemplate_Id" });
            DropIndex("EhrManagement.EhrElements", new[] { "EhrIntegration_Id" });
            DropIndex("EhrManagement.EhrElements", new[] { "EhrCategory_Id" });
            DropIndex("EhrManagement.EhrElements", new[] { "ParentId" });
            DropIndex("EhrManagement.EhrCategories", new[] { "EhrIntegration_Id" });
            DropIndex("EhrManagement.EhrIntegrations", new[] { "Integration_Id" });
            DropIndex("EhrManagement.EhrIntegrations", new[] { "Template_Id" });
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiTranslation_Id" });
            DropIndex("Platform.ApiVersions", new[] { "ModuleApiIntegrationEngine_Id" });
            // Removing these columns discards every ApiVersions link to ModuleApis stored in them.
            DropColumn("Platform.ApiVersions", "ModuleApiTranslation_Id");
            DropColumn("Platform.ApiVersions", "ModuleApiIntegrationEngine_Id");
            // All foreign keys are already gone, so this order works even where a table is dropped
            // before one that used to reference it, such as EhrIntegrationTemplates before
            // EhrIntegrations.
            DropTable("EhrManagement.EhrTranslationDataTemplates");
            DropTable("EhrManagement.EhrTranslationTableTemplates");
            DropTable("EhrManagement.EhrMessageFieldTemplates");
            DropTable("EhrManagement.EhrMappingTemplates");
            DropTable("EhrManagement.EhrElementTemplates");
            DropTable("EhrManagement.EhrCategoryTemplates");
            DropTable("EhrManagement.EhrIntegrationTemplates");
            DropTable("EhrManagement.EhrTranslationDatas");
            DropTable("EhrManagement.EhrTranslationTables");
            DropTable("EhrManagement.EhrMessageFields");
            DropTable("EhrManagement.EhrMappings");
            DropTable("EhrManagement.EhrElements");
            DropTable("EhrManagement.EhrCategories");
            DropTable("EhrManagement.EhrIntegrations");
            // Restores the index first and then the self-referencing key from MessageField_Id to
            // MessageFields.Id, the pair Up removed at its start.
            CreateIndex("EhrManagement.MessageFields", "MessageField_Id");
            AddForeignKey("EhrManagement.MessageFields", "MessageField_Id", "EhrManagement.MessageFields", "Id");
        }
    }
}
