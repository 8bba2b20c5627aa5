namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class AddedDeviceAddressInfoToAlertDelivery : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(AddedDeviceAddressInfoToAlertDelivery));
      
      string IMigrationMetadata.Id
      {
         get { return "201808021128440_AddedDeviceAddressInfoToAlertDelivery"; }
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
         AddColumn("Platform.AlertDeliveries", "IsUserMainDeviceAddress", c => c.Boolean(nullable: false, defaultValue: false));
         AddColumn("Platform.AlertDeliveries", "DeviceAddressId", c => c.Int());
      }
      
      public override void Down()
      {
         DropColumn("Platform.AlertDeliveries", "DeviceAddressId");
         DropColumn("Platform.AlertDeliveries", "IsUserMainDeviceAddress");
      }
   }
}
