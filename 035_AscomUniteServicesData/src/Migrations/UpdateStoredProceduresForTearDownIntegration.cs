/*
 * Runs the StaffAllocationStoredProcedures.sql script embedded in this assembly, splitting it into
 * batches at GO separator lines and sending each batch as its own SQL command.
 */
using System;
using System.Data.Entity.Migrations;
using System.IO;
using System.Reflection;

namespace Ascom.Unite.Services.Data.Migrations
{
	public sealed partial class UpdateStoredProceduresForTearDownIntegration : DbMigration
	{
		public override void Up()
		{
			using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Ascom.Unite.Services.Data.Migrations.Resources.StaffAllocationStoredProcedures.sql"))
			{
				// GetManifestResourceStream returns null when no resource has this name, so that
				// case becomes an explicit error.
				if (resourceStream == null)
				{
					throw new InvalidOperationException("Could not locate SQL script for StaffAllocationStoredProcedures.");
				}

				using (var resourceReader = new StreamReader(resourceStream))
				{
					// GO is a client batch separator, not SQL, so it has to be removed; for
					// example "A\r\nGO\r\nB" yields the two commands "A" and "B".
					string[] commands = resourceReader.ReadToEnd().Split(new[] { "\r\nGO\r\n" }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string command in commands)
					{
						if (command.Trim().Length > 0)
						{
							Sql(command);
						}
					}
				}
			}
		}

		public override void Down()
		{
		}
	}
}
