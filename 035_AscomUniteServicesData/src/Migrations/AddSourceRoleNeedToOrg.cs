namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddSourceRoleNeedToOrg : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSourceRoleNeedToOrg));

        public override void Up()
        {
            DropForeignKey("SourceTopology.SourceOrganizations", "SourceNeed_Id", "SourceTopology.SourceNeeds");
            DropForeignKey("SourceTopology.SourceOrganizations", "SourceRole_Id", "SourceTopology.SourceRoles");
            DropIndex("SourceTopology.SourceOrganizations", new[] { "SourceNeed_Id" });
            DropIndex("SourceTopology.SourceOrganizations", new[] { "SourceRole_Id" });

            CreateTable(
                "SourceTopology.SourceOrganizationSourceNeeds",
                c => new
                    {
                        SourceOrganization_Id = c.Int(nullable: false),
                        SourceNeed_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SourceOrganization_Id, t.SourceNeed_Id })
                .ForeignKey("SourceTopology.SourceOrganizations", t => t.SourceOrganization_Id, cascadeDelete: true)
                .ForeignKey("SourceTopology.SourceNeeds", t => t.SourceNeed_Id, cascadeDelete: true)
                .Index(t => t.SourceOrganization_Id)
                .Index(t => t.SourceNeed_Id);
            
            CreateTable(
                "SourceTopology.SourceOrganizationSourceRoles",
                c => new
                    {
                        SourceOrganization_Id = c.Int(nullable: false),
                        SourceRole_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.SourceOrganization_Id, t.SourceRole_Id })
                .ForeignKey("SourceTopology.SourceOrganizations", t => t.SourceOrganization_Id, cascadeDelete: true)
                .ForeignKey("SourceTopology.SourceRoles", t => t.SourceRole_Id, cascadeDelete: true)
                .Index(t => t.SourceOrganization_Id)
                .Index(t => t.SourceRole_Id);

            DropColumn("SourceTopology.SourceOrganizations", "SourceNeed_Id");
            DropColumn("SourceTopology.SourceOrganizations", "SourceRole_Id");
        }
        
        public override void Down()
        {
            AddColumn("SourceTopology.SourceOrganizations", "SourceRole_Id", c => c.Int());
            AddColumn("SourceTopology.SourceOrganizations", "SourceNeed_Id", c => c.Int());
            DropForeignKey("SourceTopology.SourceOrganizationSourceRoles", "SourceRole_Id", "SourceTopology.SourceRoles");
            DropForeignKey("SourceTopology.SourceOrganizationSourceRoles", "SourceOrganization_Id", "SourceTopology.SourceOrganizations");
            DropForeignKey("SourceTopology.SourceOrganizationSourceNeeds", "SourceNeed_Id", "SourceTopology.SourceNeeds");
            DropForeignKey("SourceTopology.SourceOrganizationSourceNeeds", "SourceOrganization_Id", "SourceTopology.SourceOrganizations");
            DropIndex("SourceTopology.SourceOrganizationSourceRoles", new[] { "SourceRole_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceRoles", new[] { "SourceOrganization_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceNeeds", new[] { "SourceNeed_Id" });
            DropIndex("SourceTopology.SourceOrganizationSourceNeeds", new[] { "SourceOrganization_Id" });
            DropTable("SourceTopology.SourceOrganizationSourceRoles");
            DropTable("SourceTopology.SourceOrganizationSourceNeeds");
            CreateIndex("SourceTopology.SourceOrganizations", "SourceRole_Id");
            CreateIndex("SourceTopology.SourceOrganizations", "SourceNeed_Id");
            AddForeignKey("SourceTopology.SourceOrganizations", "SourceRole_Id", "SourceTopology.SourceRoles", "Id");
            AddForeignKey("SourceTopology.SourceOrganizations", "SourceNeed_Id", "SourceTopology.SourceNeeds", "Id");
        }

        string IMigrationMetadata.Id
        {
            get { return "201605041445548_AddSourceRoleNeedToOrg"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
