/*
 * Entity Framework migration that creates the Platform.SubscribeTopicCallbacks table, which pairs
 * a topic with an external callback URL, and indexes Topic for lookups by topic. Down drops the
 * table again.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
	using System;
	using System.Data.Entity;
	using System.Data.Entity.Migrations;
	using System.Data.Entity.Migrations.Infrastructure;
	using System.Resources;
	
	public sealed class SubscribeTopicCallbacks : DbMigration, IMigrationMetadata
	{
		private readonly ResourceManager Resources = new ResourceManager(typeof(SubscribeTopicCallbacks));
		
		string IMigrationMetadata.Id
		{
			get { return "201304021156007_SubscribeTopicCallbacks"; }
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
			// Id is an identity key and Timestamp is a SQL Server rowversion that the database
			// updates on each row change; Topic is capped at 100 characters so it can be indexed,
			// while ExternalCallbackUrl has no length limit.
			CreateTable(
				"Platform.SubscribeTopicCallbacks",
				c => new
					{
						Id = c.Int(nullable: false, identity: true),
						Timestamp = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
						Topic = c.String(maxLength: 100),
						ExternalCallbackUrl = c.String(),
					})
				.PrimaryKey(t => t.Id);
			
			CreateIndex("Platform.SubscribeTopicCallbacks", "Topic");
		}
		
		public override void Down()
		{
			DropTable("Platform.SubscribeTopicCallbacks");
		}
	}
}
