namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed class AddMessageFields : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "EhrManagement.MessageFields",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SendingApp = c.String(),
                        UniqueID = c.String(),
                        OR = c.Boolean(nullable: false),
                        MessageField_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("EhrManagement.MessageFields", t => t.MessageField_Id)
                .Index(t => t.MessageField_Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("EhrManagement.MessageFields", "MessageField_Id", "EhrManagement.MessageFields");
            DropIndex("EhrManagement.MessageFields", new[] { "MessageField_Id" });
            DropTable("EhrManagement.MessageFields");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201508191753283_AddMessageFields"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddMessageFields));
    }
}
