namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class UserAssignFunctionalPhoneLogEntry : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(UserAssignFunctionalPhoneLogEntry));
      
      string IMigrationMetadata.Id
      {
         get { return "201805250924128_UserAssignFunctionalPhoneLogEntry"; }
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
            "StaffAllocation.FunctionalPhoneAssignmentLogEntries",
            c => new
               {
                  Id = c.Int(nullable: false, identity: true),
                  CapacitySubscriptionId = c.Int(),
                  CorrelationId = c.Int(nullable: false),
                  CreatedOn = c.DateTime(nullable: false),
                  EventType = c.String(nullable: false),
                  ModuleName = c.String(nullable: false),
               })
            .PrimaryKey(t => t.Id);
         
      }
      
      public override void Down()
      {
         DropTable("StaffAllocation.FunctionalPhoneAssignmentLogEntries");
      }
   }
}
