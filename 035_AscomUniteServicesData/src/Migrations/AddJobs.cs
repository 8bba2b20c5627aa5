namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddJobs : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "Platform.Jobs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        Type = c.String(nullable: false, maxLength: 64),
                        Name = c.String(nullable: false, maxLength: 64),
                        Category = c.String(nullable: false, maxLength: 64),
                        Status = c.String(nullable: false, maxLength: 64),
                        State = c.String(nullable: false, maxLength: 128),
                        CurrentOperation = c.String(nullable: false, maxLength: 64),
                        ProgressDescription = c.String(maxLength: 64),
                        InputData = c.String(nullable: false, maxLength: 64),
                        AllocatedResources = c.String(nullable: false, maxLength: 64),
                        LogFileResult = c.String(maxLength: 256),
                        DataResult = c.String(maxLength: 256),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            DropTable("Platform.Jobs");
        }

        readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddJobs));
        
        string IMigrationMetadata.Id
        {
            get { return "201503230919488_AddJobs"; }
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
