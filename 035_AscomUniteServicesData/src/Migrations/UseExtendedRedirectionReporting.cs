namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class UseExtendedRedirectionReporting : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(UseExtendedRedirectionReporting));
      
      string IMigrationMetadata.Id
      {
         get { return "201808230847086_UseExtendedRedirectionReporting"; }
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
         AddColumn("Platform.AlertDeliveries", "HasBeenRedirected", c => c.Boolean(nullable: false, defaultValue: false));
         AddColumn("Platform.Alerts", "UseExtendedRedirectionReporting", c => c.Boolean(nullable: false, defaultValue: false));
      }
      
      public override void Down()
      {
         DropColumn("Platform.Alerts", "UseExtendedRedirectionReporting");
         DropColumn("Platform.AlertDeliveries", "HasBeenRedirected");
      }
   }
}
