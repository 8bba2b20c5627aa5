namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddIconRefToEventKind : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIconRefToEventKind));
        
        string IMigrationMetadata.Id
        {
            get { return "201902211745229_AddIconRefToEventKind"; }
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
