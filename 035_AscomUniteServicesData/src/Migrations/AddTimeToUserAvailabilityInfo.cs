/*
 * Adds a required DateTimeOffset column Time to Platform.UserAvailabilityInfos. Down drops the
 * column and its values.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class AddTimeToUserAvailabilityInfo : DbMigration
    {
        public override void Up()
        {
            // Precision 7 keeps fractional seconds down to 100-nanosecond ticks.
            AddColumn("Platform.UserAvailabilityInfos", "Time", c => c.DateTimeOffset(nullable: false, precision: 7));
        }

        public override void Down()
        {
            DropColumn("Platform.UserAvailabilityInfos", "Time");
        }
    }
}
