namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Model;
    using System.Data.Entity.Migrations.History;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.0.1-30225")]
    [Ascom.Unite.Services.Data.EntityMigration(2)]
    public sealed partial class AddCatchNetProcedure : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddCatchNetProcedure));
        
        string IMigrationMetadata.Id
        {
            get { return "201311201202247_AddCatchNetProcedure"; }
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
