namespace Ascom.Unite.Services.Data.Migrations
{
   using System;
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class ModuleKeyFile : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(ModuleKeyFile));
      
      string IMigrationMetadata.Id
      {
         get { return "201804171135159_ModuleKeyFile"; }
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
         AddColumn("Platform.UniteCapabilities", "ModuleKeyFile", c => c.String());
      }
      
      public override void Down()
      {
         DropColumn("Platform.UniteCapabilities", "ModuleKeyFile");
      }
   }
}
