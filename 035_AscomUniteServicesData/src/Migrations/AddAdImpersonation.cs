/*
 * Adds and removes two nullable columns on Platform.ActiveDirectories as an Entity Framework
 * migration, and gives the metadata Entity Framework uses to identify this step. Up adds a string
 * Username and a binary Password, and Down drops them in reverse order.
 */
namespace Ascom.Unite.Services.Data.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed class AddAdImpersonation : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddAdImpersonation));
         
        public override void Up() {
            this.AddColumn("Platform.ActiveDirectories", "Username", c => c.String());
            this.AddColumn("Platform.ActiveDirectories", "Password", c => c.Binary());
        }
         
        public override void Down() {
            this.DropColumn("Platform.ActiveDirectories", "Password");
            this.DropColumn("Platform.ActiveDirectories", "Username");
        }
        
        string IMigrationMetadata.Id {
            // Entity Framework records and orders applied migrations by this Id.
            get { return "201403311037430_AddAdImpersonation"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            // Read from this class's embedded resources by the key "Target".
            get { return Resources.GetString("Target"); }
        }
    }
}
