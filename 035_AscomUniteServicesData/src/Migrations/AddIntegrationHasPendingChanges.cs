namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class AddIntegrationHasPendingChanges : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(AddIntegrationHasPendingChanges));
      
      string IMigrationMetadata.Id
      {
         get { return "201805111941164_AddIntegrationHasPendingChanges"; }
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
         AddColumn("StaffAllocation.Integrations", "HasPendingChanges", c => c.Boolean(nullable: false));
         Sql(@"UPDATE [StaffAllocation].[Integrations] SET HasPendingChanges = 1 WHERE MapVersion != '00000000-0000-0000-0000-000000000000' AND NOT EXISTS (SELECT Id FROM [RelationalMapping].[MapOwners] WHERE [RelationalMapping].[MapOwners].MapVersion = [StaffAllocation].[Integrations].MapVersion)");
         DropColumn("StaffAllocation.Integrations", "MapVersion");
      }
      
      public override void Down()
      {
         AddColumn("StaffAllocation.Integrations", "MapVersion", c => c.Guid(nullable: false));
         DropColumn("StaffAllocation.Integrations", "HasPendingChanges");
      }
   }
}
