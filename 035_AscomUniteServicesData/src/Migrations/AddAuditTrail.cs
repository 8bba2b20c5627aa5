/*
 * Creates the Platform.AuditTrails table keyed by an identity integer Id, with unbounded string
 * columns that later migrations here resize. Down drops the table, so rolling back discards every
 * stored audit row.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddAuditTrail : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Platform.AuditTrails",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Property = c.String(),
                        EntrydDate = c.DateTime(nullable: false),
                        User = c.String(),
                        AuditId = c.String(),
                        AuditEntity = c.String(),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            DropTable("Platform.AuditTrails");
        }
    }
}
