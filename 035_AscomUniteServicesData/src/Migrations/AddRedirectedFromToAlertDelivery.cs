namespace Ascom.Unite.Services.Data.Migrations
{
   using System.CodeDom.Compiler;
   using System.Data.Entity.Migrations;
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
   public sealed class AddRedirectedFromToAlertDelivery : DbMigration, IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(AddRedirectedFromToAlertDelivery));
      
      string IMigrationMetadata.Id
      {
         get { return "201807241311432_AddRedirectedFromToAlertDelivery"; }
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
         AddColumn("Platform.AlertDeliveries", "RedirectedFrom", c => c.Int());
      }
      
      public override void Down()
      {
         DropColumn("Platform.AlertDeliveries", "RedirectedFrom");
      }
   }
}
