/*
 * Adds a non-null IsUserMainDeviceAddress flag to Platform.DeviceAddresses and drops it on Down;
 * Id and Target place the migration in the sequence.
 */
using System;
using System.Data.Entity.Migrations;

namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    
    public sealed class AddIsMainDeviceAddressToDeviceAddress : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsMainDeviceAddressToDeviceAddress));
    
        public override void Up()
        {
			// This migration sets no row to true: each existing address gets the default false,
			// which also lets a non-null column be added to a table that already has rows.
			AddColumn("Platform.DeviceAddresses", "IsUserMainDeviceAddress", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            DropColumn("Platform.DeviceAddresses", "IsUserMainDeviceAddress");
        }

        string IMigrationMetadata.Id
        {
            get { return "201306071334296_AddIsMainDeviceAddressToDeviceAddress"; }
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
