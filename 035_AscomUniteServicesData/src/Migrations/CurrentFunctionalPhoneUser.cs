namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class CurrentFunctionalPhoneUser : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(CurrentFunctionalPhoneUser));
        
        public override void Up()
        {
            this.CreateTable(
                "StaffAllocation.CurrentFunctionalPhoneUsers",
                c => new
                    {
                        UserId = c.Int(nullable: false),
                        DeviceAddressId = c.Int(nullable: false),
                        UserNickname = c.String(nullable: false),
                        DeviceDescription = c.String(nullable: false),
                        DeviceNickname = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.UserId)
                .ForeignKey("Platform.DeviceAddresses", t => t.DeviceAddressId, cascadeDelete: true)
                .ForeignKey("Platform.Users", t => t.UserId, cascadeDelete: true)
                .Index(t => t.UserId)
                .Index(t => t.DeviceAddressId);
            
            this.AddColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId", c => c.Int());
            this.CreateIndex("Platform.Users", "CurrentFunctionalPhoneUser_UserId");
            this.AddForeignKey("Platform.Users", "CurrentFunctionalPhoneUser_UserId", "StaffAllocation.CurrentFunctionalPhoneUsers", "UserId");
        }
        
        public override void Down()
        {
            this.DropForeignKey("Platform.Users", "CurrentFunctionalPhoneUser_UserId", "StaffAllocation.CurrentFunctionalPhoneUsers");
            this.DropForeignKey("StaffAllocation.CurrentFunctionalPhoneUsers", "UserId", "Platform.Users");
            this.DropForeignKey("StaffAllocation.CurrentFunctionalPhoneUsers", "DeviceAddressId", "Platform.DeviceAddresses");
            this.DropIndex("StaffAllocation.CurrentFunctionalPhoneUsers", new[] { "DeviceAddressId" });
            this.DropIndex("StaffAllocation.CurrentFunctionalPhoneUsers", new[] { "UserId" });
            this.DropIndex("Platform.Users", new[] { "CurrentFunctionalPhoneUser_UserId" });
            this.DropColumn("Platform.Users", "CurrentFunctionalPhoneUser_UserId");
            this.DropTable("StaffAllocation.CurrentFunctionalPhoneUsers");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201811191928002_CurrentFunctionalPhoneUser"; }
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
