/*
 * Schema migration that creates two linked tables: Platform.SyncUsers, where each row belongs to a
 * Platform.Modules row, and Platform.SyncDevices, where each row belongs to a SyncUsers row. Up
 * builds the parent table before the child so the child's foreign key has a target. Down removes
 * indexes and foreign keys first, then the child table, then the parent.
 */
using System;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed class SyncUsersAndSyncDevices : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(SyncUsersAndSyncDevices));

		string IMigrationMetadata.Id
		{
			get { return "201304090647143_SyncUsersAndSyncDevices"; }
		}

		string IMigrationMetadata.Source
		{
			get { return null; }
		}

		string IMigrationMetadata.Target
		{
			get { return Resources.GetString("Target"); }
		}

		public override void Up()
		{
			CreateTable(
				"Platform.SyncUsers",
				c => new
				{
					Id = c.Int(nullable: false, identity: true),
					RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
					Module_Id = c.Int(nullable: false),
					UserName = c.String(),
					Operation = c.String(),
					EndpointAddress = c.String(),
					Token = c.String(),
					Status = c.Int(nullable: false)
				})
				.PrimaryKey(t => t.Id)
				.ForeignKey("Platform.Modules", t => t.Module_Id, cascadeDelete: true)
				.Index(t => t.Module_Id);

			CreateTable(
				"Platform.SyncDevices",
				c => new
				{
					Id = c.Int(nullable: false, identity: true),
					RowVersion = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
					SyncUser_Id = c.Int(nullable: false),
					DeviceCreationType = c.String(),
					ConnectorKey = c.String(),
					DeviceType = c.Int(nullable: false),
					DeviceId = c.Int(nullable: false)
				})
				.PrimaryKey(t => t.Id)
				.ForeignKey("Platform.SyncUsers", t => t.SyncUser_Id, cascadeDelete: true)
				.Index(t => t.SyncUser_Id);
		}

		public override void Down()
		{
			// Reverses Up by dropping constraints first, then SyncDevices before SyncUsers because
			// devices reference users.
			DropIndex("Platform.SyncDevices", new[] { "SyncUser_Id" });
			DropIndex("Platform.SyncUsers", new[] { "Module_Id" });
			DropForeignKey("Platform.SyncDevices", "SyncUser_Id", "Platform.SyncUsers");
			DropForeignKey("Platform.SyncUsers", "Module_Id", "Platform.Modules");
			DropTable("Platform.SyncDevices");
			DropTable("Platform.SyncUsers");
		}
	}
}
