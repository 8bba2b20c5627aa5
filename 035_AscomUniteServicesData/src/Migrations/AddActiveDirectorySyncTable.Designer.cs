namespace Ascom.Unite.Services.Data.Migrations
{
   using System.Data.Entity.Migrations.Infrastructure;
   using System.Resources;
   
   public sealed partial class AddActiveDirectorySyncTable : IMigrationMetadata
   {
      private readonly ResourceManager Resources = new ResourceManager(typeof(AddActiveDirectorySyncTable));
      
      string IMigrationMetadata.Id
      {
         get { return "201403180843030_AddActiveDirectorySyncTable"; }
      }
      
      string IMigrationMetadata.Source
      {
         get { return null; }
      }
      
      string IMigrationMetadata.Target
      {
         get { return Resources.GetString("Target"); }
      }
   }
}
