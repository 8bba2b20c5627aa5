/*
 * Entity Framework migration that extends EventView.EventViewClientActivates with a required
 * IsAutomatic flag and two optional string columns for a password hash and salt. Down removes the
 * same three columns, so running Up and then Down leaves the table's columns as they were.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
	using System;
	using System.Data.Entity;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Resources;
	
	public sealed class AddIsAutomaticToEventViewClients : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(AddIsAutomaticToEventViewClients));
		
		string IMigrationMetadata.Id
		{
			get { return "201304031330108_AddIsAutomaticToEventViewClients"; }
		}
		
		string IMigrationMetadata.Source
		{
			get { return null; }
		}
		
		string IMigrationMetadata.Target
		{
			// The target model snapshot is read from this class's resources under the key Target.
			get { return Resources.GetString("Target"); }
		}
		
		public override void Up()
		{
			AddColumn("EventView.EventViewClientActivates", "IsAutomatic", c => c.Boolean(nullable: false));
			AddColumn("EventView.EventViewClientActivates", "PasswordHash", c => c.String());
			AddColumn("EventView.EventViewClientActivates", "PasswordSalt", c => c.String());
		}
		
		public override void Down()
		{
			// Drops the columns in the reverse order of Up, and the stored hash and salt values
			// are lost.
			DropColumn("EventView.EventViewClientActivates", "PasswordSalt");
			DropColumn("EventView.EventViewClientActivates", "PasswordHash");
			DropColumn("EventView.EventViewClientActivates", "IsAutomatic");
		}
	}
}
