namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed partial class IntroduceConnectionTypes : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(IntroduceConnectionTypes));
        
        string IMigrationMetadata.Id
        {
            get { return "201807060921603_IntroduceConnectionTypes"; }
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
