/*
 * Adds a table linking a user, an organization and a user role, optionally to an assignment area,
 * with a removal mechanism stored as an integer. Up builds the table with its keys and indexes in
 * one chain, and Down removes the foreign keys, then the indexes, then the table.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddCurrentlyAssignedUsersWithRoles : DbMigration
    {
        public override void Up()
        {
            // The key allows one row per user, organization and role, and AssignmentAreaId is the
            // only nullable column. Deleting an area, organization or user deletes the matching
            // rows, while the user role key has no cascade.
            CreateTable(
                "StaffAllocation.CurrentlyAssignedUserWithRoles",
                c => new
                    {
                        UserId = c.Int(nullable: false),
                        OrganizationId = c.Int(nullable: false),
                        UserRoleId = c.Int(nullable: false),
                        AssignmentAreaId = c.Int(),
                        RemovalMechanism = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.UserId, t.OrganizationId, t.UserRoleId })
                .ForeignKey("StaffAllocation.AssignmentAreas", t => t.AssignmentAreaId, cascadeDelete: true)
                .ForeignKey("Platform.Organizations", t => t.OrganizationId, cascadeDelete: true)
                .ForeignKey("Platform.Users", t => t.UserId, cascadeDelete: true)
                .ForeignKey("Platform.UserRoles", t => t.UserRoleId)
                .Index(t => new { t.UserId, t.OrganizationId, t.UserRoleId }, unique: true, name: "IX_UserOrganizationUserRole")
                .Index(t => t.AssignmentAreaId, name: "IX_AssignmentArea");
        }
        
        public override void Down()
        {
            // Foreign keys go first, then indexes, so the table is dropped last with nothing still
            // attached to it.
            DropForeignKey("StaffAllocation.CurrentlyAssignedUserWithRoles", "UserRoleId", "Platform.UserRoles");
            DropForeignKey("StaffAllocation.CurrentlyAssignedUserWithRoles", "UserId", "Platform.Users");
            DropForeignKey("StaffAllocation.CurrentlyAssignedUserWithRoles", "OrganizationId", "Platform.Organizations");
            DropForeignKey("StaffAllocation.CurrentlyAssignedUserWithRoles", "AssignmentAreaId", "StaffAllocation.AssignmentAreas");
            DropIndex("StaffAllocation.CurrentlyAssignedUserWithRoles", "IX_AssignmentArea");
            DropIndex("StaffAllocation.CurrentlyAssignedUserWithRoles", "IX_UserOrganizationUserRole");
            DropTable("StaffAllocation.CurrentlyAssignedUserWithRoles");
        }
    }
}
