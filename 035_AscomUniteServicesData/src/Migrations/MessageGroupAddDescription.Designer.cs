namespace Ascom.Unite.Services.Data.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class MessageGroupAddDescription : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(MessageGroupAddDescription));
        
        string IMigrationMetadata.Id
        {
            get { return "202001291500152_MessageGroupAddDescription"; }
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
