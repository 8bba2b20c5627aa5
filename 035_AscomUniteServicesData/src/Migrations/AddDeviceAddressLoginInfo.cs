namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddDeviceAddressLoginInfo : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Platform.DeviceAddressLoginInfos",
                c => new
                    {
                        Id = c.Int(nullable: false),
                        DantelScalarDataSourceIdentifier = c.String(maxLength: 19),
                        User_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("Platform.Users", t => t.User_Id)
                .ForeignKey("Platform.DeviceAddresses", t => t.Id, cascadeDelete: true)
                .Index(t => t.Id)
                .Index(t => t.User_Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("Platform.DeviceAddressLoginInfos", "Id", "Platform.DeviceAddresses");
            DropForeignKey("Platform.DeviceAddressLoginInfos", "User_Id", "Platform.Users");
            DropIndex("Platform.DeviceAddressLoginInfos", new[] { "User_Id" });
            DropIndex("Platform.DeviceAddressLoginInfos", new[] { "Id" });
            DropTable("Platform.DeviceAddressLoginInfos");
        }
    }
}
