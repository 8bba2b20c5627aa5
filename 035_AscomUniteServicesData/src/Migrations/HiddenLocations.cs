namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class HiddenLocations : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(HiddenLocations));
      
      string IMigrationMetadata.Id
      {
         get { return "201805090903276_HiddenLocations"; }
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
         CreateTable(
            "StaffAllocation.HiddenLocations",
            c => new
               {
                  Location_Id = c.Int(nullable: false),
               })
            .PrimaryKey(t => t.Location_Id)
            .ForeignKey("Platform.Locations", t => t.Location_Id, cascadeDelete: true)
            .Index(t => t.Location_Id);
         
      }
      
      public override void Down()
      {
         DropForeignKey("StaffAllocation.HiddenLocations", "Location_Id", "Platform.Locations");
         DropIndex("StaffAllocation.HiddenLocations", new[] { "Location_Id" });
         DropTable("StaffAllocation.HiddenLocations");
      }
   }
}
