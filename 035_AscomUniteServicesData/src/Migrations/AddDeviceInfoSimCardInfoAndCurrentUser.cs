namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddDeviceInfoSimCardInfoAndCurrentUser : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Platform.DeviceInformations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Identifier = c.String(maxLength: 30),
                        DateCreated = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Identifier);
            
            CreateTable(
                "Platform.SimCardInformations",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Identifier = c.String(maxLength: 30),
                        PhoneNumber = c.String(maxLength: 20),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Identifier)
                .Index(t => t.PhoneNumber);

            AddColumn("Platform.DeviceAddresses", "CurrentUser_Id", c => c.Int());
            AddColumn("Platform.DeviceAddresses", "DeviceInformation_Id", c => c.Int());
            AddColumn("Platform.DeviceAddresses", "SimCardInformation_Id", c => c.Int());
            CreateIndex("Platform.DeviceAddresses", "CurrentUser_Id");
            CreateIndex("Platform.DeviceAddresses", "DeviceInformation_Id");
            CreateIndex("Platform.DeviceAddresses", "SimCardInformation_Id");
            AddForeignKey("Platform.DeviceAddresses", "CurrentUser_Id", "Platform.Users", "Id");
            AddForeignKey("Platform.DeviceAddresses", "DeviceInformation_Id", "Platform.DeviceInformations", "Id");
            AddForeignKey("Platform.DeviceAddresses", "SimCardInformation_Id", "Platform.SimCardInformations", "Id");
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DeviceAddresses", "SimCardInformation_Id", "Platform.SimCardInformations");
            DropForeignKey("Platform.DeviceAddresses", "DeviceInformation_Id", "Platform.DeviceInformations");
            DropForeignKey("Platform.DeviceAddresses", "CurrentUser_Id", "Platform.Users");
            DropIndex("Platform.SimCardInformations", new[] { "PhoneNumber" });
            DropIndex("Platform.SimCardInformations", new[] { "Identifier" });
            DropIndex("Platform.DeviceInformations", new[] { "Identifier" });
            DropIndex("Platform.DeviceAddresses", new[] { "SimCardInformation_Id" });
            DropIndex("Platform.DeviceAddresses", new[] { "DeviceInformation_Id" });
            DropIndex("Platform.DeviceAddresses", new[] { "CurrentUser_Id" });
            DropColumn("Platform.DeviceAddresses", "SimCardInformation_Id");
            DropColumn("Platform.DeviceAddresses", "DeviceInformation_Id");
            DropColumn("Platform.DeviceAddresses", "CurrentUser_Id");
            DropTable("Platform.SimCardInformations");
            DropTable("Platform.DeviceInformations");
        }
    }
}
