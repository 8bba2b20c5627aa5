namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class AddedAvailabilityInfoToDeviceAddress : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(AddedAvailabilityInfoToDeviceAddress));
      
      string IMigrationMetadata.Id
      {
         get { return "201801110744544_AddedAvailabilityInfoToDeviceAddress"; }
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
         AddColumn("Platform.DeviceAddresses", "CSIQueueName", c => c.String(maxLength: 100));
         AddColumn("Platform.DeviceAddresses", "AvailabilityInfo", c => c.Int(nullable: false, defaultValue: 0));
      }
      
      public override void Down()
      {
         DropColumn("Platform.DeviceAddresses", "AvailabilityInfo");
         DropColumn("Platform.DeviceAddresses", "CSIQueueName");
      }
   }
}
