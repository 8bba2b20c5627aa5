/*
 * Creates SourceNeeds and SourceRoles tables, each tied to a required Platform.Modules row, and
 * gives SourceTopology.SourceOrganizations optional references to both; rollback removes all of
 * it. Up builds the tables before the columns and keys that point at them, while Down tears down
 * in the opposite sense: foreign keys, then indexes, then columns, then tables.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddSourceNeedsRoles : DbMigration
    {
        public override void Up()
        {
            // Module_Id is non-nullable, so every need must belong to a module, and it is indexed
            // for the foreign key.
            this.CreateTable(
                "SourceTopology.SourceNeeds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Order = c.Int(nullable: false),
                        Name = c.String(),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // Same shape as SourceNeeds plus an integer Need column, which is plain data here and
            // not a foreign key.
            this.CreateTable(
                "SourceTopology.SourceRoles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Order = c.Int(nullable: false),
                        Name = c.String(),
                        Need = c.Int(nullable: false),
                        Module_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Modules", t => t.Module_Id)
                .Index(t => t.Module_Id);
            
            // Both references are nullable ints, so existing organization rows stay valid with
            // null in each.
            this.AddColumn("SourceTopology.SourceOrganizations", "SourceNeed_Id", c => c.Int());
            this.AddColumn("SourceTopology.SourceOrganizations", "SourceRole_Id", c => c.Int());
            this.CreateIndex("SourceTopology.SourceOrganizations", "SourceNeed_Id");
            this.CreateIndex("SourceTopology.SourceOrganizations", "SourceRole_Id");
            // These keys can only be added once both target tables exist, which is why the
            // CreateTable calls come first.
            this.AddForeignKey("SourceTopology.SourceOrganizations", "SourceNeed_Id", "SourceTopology.SourceNeeds", "Id");
            this.AddForeignKey("SourceTopology.SourceOrganizations", "SourceRole_Id", "SourceTopology.SourceRoles", "Id");
        }
        
        public override void Down()
        {
            // Foreign keys go first, since their indexes, columns and target tables cannot be
            // dropped while they exist.
            this.DropForeignKey("SourceTopology.SourceOrganizations", "SourceRole_Id", "SourceTopology.SourceRoles");
            this.DropForeignKey("SourceTopology.SourceRoles", "Module_Id", "Platform.Modules");
            this.DropForeignKey("SourceTopology.SourceOrganizations", "SourceNeed_Id", "SourceTopology.SourceNeeds");
            this.DropForeignKey("SourceTopology.SourceNeeds", "Module_Id", "Platform.Modules");
            this.DropIndex("SourceTopology.SourceRoles", new[] { "Module_Id" });
            this.DropIndex("SourceTopology.SourceNeeds", new[] { "Module_Id" });
            this.DropIndex("SourceTopology.SourceOrganizations", new[] { "SourceRole_Id" });
            this.DropIndex("SourceTopology.SourceOrganizations", new[] { "SourceNeed_Id" });
            this.DropColumn("SourceTopology.SourceOrganizations", "SourceRole_Id");
            this.DropColumn("SourceTopology.SourceOrganizations", "SourceNeed_Id");
            // Tables are dropped last, once nothing in SourceOrganizations references them.
            this.DropTable("SourceTopology.SourceRoles");
            this.DropTable("SourceTopology.SourceNeeds");
        }
    }
}
