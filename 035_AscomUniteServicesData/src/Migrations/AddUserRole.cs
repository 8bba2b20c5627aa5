namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddUserRole : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Platform.UserRoles",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Name = c.String(maxLength: 40),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Name, unique: true);
            
            Sql("INSERT Platform.UserRoles (Name) Select Distinct Name from StaffAllocation.AssignmentRoles");

            AddColumn("StaffAllocation.AssignmentRoles", "UserRole_Id", c => c.Int());
            CreateIndex("StaffAllocation.AssignmentRoles", "UserRole_Id");
            Sql(
                @"UPDATE StaffAllocation.AssignmentRoles SET UserRole_Id = Platform.UserRoles.Id
                FROM StaffAllocation.AssignmentRoles INNER JOIN
                Platform.UserRoles ON StaffAllocation.AssignmentRoles.Name = Platform.UserRoles.Name");
            AddForeignKey("StaffAllocation.AssignmentRoles", "UserRole_Id", "Platform.UserRoles", "Id");
            DropColumn("StaffAllocation.AssignmentRoles", "Name");
        }

        public override void Down()
        {
            AddColumn("StaffAllocation.AssignmentRoles", "Name", c => c.String(maxLength: 40));
            Sql(
                @"UPDATE StaffAllocation.AssignmentRoles SET Name = Platform.UserRoles.Name
                FROM StaffAllocation.AssignmentRoles INNER JOIN
                Platform.UserRoles ON StaffAllocation.AssignmentRoles.UserRole_Id = Platform.UserRoles.Id");

            DropForeignKey("StaffAllocation.AssignmentRoles", "UserRole_Id", "Platform.UserRoles");
            DropIndex("Platform.UserRoles", new[] { "Name" });
            DropIndex("StaffAllocation.AssignmentRoles", new[] { "UserRole_Id" });
            DropColumn("StaffAllocation.AssignmentRoles", "UserRole_Id");
            DropTable("Platform.UserRoles");
        }
    }
}
