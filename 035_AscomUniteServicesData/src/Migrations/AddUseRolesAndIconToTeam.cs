/*
 * Adds a TeamIcons table that holds an optional binary icon per team, plus a required UseRoles
 * flag on Teams. Down removes both.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class AddUseRolesAndIconToTeam : DbMigration
    {
        public override void Up()
        {
            // Id is both the primary key and the foreign key to Teams, so a team has at most one
            // icon row, and deleting the team deletes it. Icon itself may be null.
            CreateTable(
                "StaffAllocation.TeamIcons",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        Icon = c.Binary(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("StaffAllocation.Teams", t => t.Id, cascadeDelete: true)
                .Index(t => t.Id);
            
            // Required boolean; no default value is given in this call.
            AddColumn("StaffAllocation.Teams", "UseRoles", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // The constraint and index are dropped before the table that owns them.
            DropForeignKey("StaffAllocation.TeamIcons", "Id", "StaffAllocation.Teams");
            DropIndex("StaffAllocation.TeamIcons", new[] { "Id" });
            DropColumn("StaffAllocation.Teams", "UseRoles");
            DropTable("StaffAllocation.TeamIcons");
        }
    }
}
