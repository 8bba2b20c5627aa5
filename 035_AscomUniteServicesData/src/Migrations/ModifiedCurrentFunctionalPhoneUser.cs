namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ModifiedCurrentFunctionalPhoneUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifiedCurrentFunctionalPhoneUser));
        
        string IMigrationMetadata.Id
        {
            get { return "201903081046360_ModifiedCurrentFunctionalPhoneUser"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            DropForeignKey("Platform.Users", "CurrentFunctionalPhoneUser_UserId", "StaffAllocation.CurrentFunctionalPhoneUsers");
            DropIndex("Platform.Users", new[] { "CurrentFunctionalPhoneUser_UserId" });
            DropPrimaryKey("StaffAllocation.CurrentFunctionalPhoneUsers");
            Sql("TRUNCATE TABLE StaffAllocation.CurrentFunctionalPhoneUsers");
            AddColumn("StaffAllocation.CurrentFunctionalPhoneUsers", "AssignmentAreaId", c => c.Int(nullable: false));
            AddPrimaryKey("StaffAllocation.CurrentFunctionalPhoneUsers", new[] { "AssignmentAreaId", "UserId" });
            CreateIndex("StaffAllocation.CurrentFunctionalPhoneUsers", "AssignmentAreaId");
            AddForeignKey("StaffAllocation.CurrentFunctionalPhoneUsers", "AssignmentAreaId", "StaffAllocation.AssignmentAreas", "Id", cascadeDelete: true);
            DropColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId");
        }
        
        public override void Down()
        {
            Sql(@"WITH CTE AS (SELECT *, ROW_NUMBER() OVER (PARTITION BY UserId ORDER BY AssignmentAreaId, UserId) AS RN
FROM StaffAllocation.CurrentFunctionalPhoneUsers) DELETE FROM CTE WHERE RN <> 1");
            AddColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId", c => c.Int());
            DropForeignKey("StaffAllocation.CurrentFunctionalPhoneUsers", "AssignmentAreaId", "StaffAllocation.AssignmentAreas");
            DropIndex("StaffAllocation.CurrentFunctionalPhoneUsers", new[] { "AssignmentAreaId" });
            DropPrimaryKey("StaffAllocation.CurrentFunctionalPhoneUsers");
            DropColumn("StaffAllocation.CurrentFunctionalPhoneUsers", "AssignmentAreaId");
            AddPrimaryKey("StaffAllocation.CurrentFunctionalPhoneUsers", "UserId");
            CreateIndex("Platform.Users", "CurrentFunctionalPhoneUser_UserId");
            AddForeignKey("Platform.Users", "CurrentFunctionalPhoneUser_UserId", "StaffAllocation.CurrentFunctionalPhoneUsers", "UserId");
        }
    }
}
