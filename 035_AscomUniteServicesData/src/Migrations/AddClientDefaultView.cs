/*
 * Entity Framework migration that adds a required integer DefaultView column to
 * EventView.EventViewClientSettings, with Down removing it again.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
	using System.Data.Entity;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Resources;
	
	public sealed class AddClientDefaultView : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(AddClientDefaultView));
		
		/// <summary>
		/// Entity Framework records this id once the migration is applied and sorts migrations by
		/// it.
		/// </summary>
		string IMigrationMetadata.Id
		{
			get { return "201304030824293_AddClientDefaultView"; }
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
			AddColumn("EventView.EventViewClientSettings", "DefaultView", c => c.Int(nullable: false));
		}
		
		/// <summary>
		/// Undoes Up by dropping the column, which discards any stored DefaultView values.
		/// </summary>
		public override void Down()
		{
			DropColumn("EventView.EventViewClientSettings", "DefaultView");
		}
	}
}
