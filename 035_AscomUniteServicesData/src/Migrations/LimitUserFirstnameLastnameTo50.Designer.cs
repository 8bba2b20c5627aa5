namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class LimitUserFirstnameLastnameTo50 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(LimitUserFirstnameLastnameTo50));
        
        string IMigrationMetadata.Id
        {
            get { return "201501291534481_LimitUserFirstnameLastnameTo50"; }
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
