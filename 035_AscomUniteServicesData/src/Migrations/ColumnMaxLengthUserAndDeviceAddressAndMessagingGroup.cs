/*
 * Caps ten string columns across Users, MessagingGroups and DeviceAddresses at 100 characters and
 * gives each column its own index. Down drops those indexes and returns the columns to unbounded
 * strings. Every column keeps the same nullability in both directions, so only length and indexing
 * change.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System.Data.Entity.Migrations;
    
    public sealed partial class ColumnMaxLengthUserAndDeviceAddressAndMessagingGroup : DbMigration
    {
        /// <summary>
        /// The column alters must come before the indexes are created, because SQL Server cannot
        /// use an nvarchar(max) column as an index key.
        /// </summary>
        public override void Up()
        {
            // Cutting a column from unbounded to 100 characters fails if any existing row holds a
            // longer value, so the data must already fit before this runs.
            AlterColumn("Platform.Users", "CallId", c => c.String(maxLength: 100));
            // Firstname, Lastname and both MessagingGroups columns stay non-null, while the Users
            // CallId and every DeviceAddresses column stay nullable.
            AlterColumn("Platform.Users", "Firstname", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.Users", "Lastname", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.MessagingGroups", "Name", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.MessagingGroups", "CallId", c => c.String(nullable: false, maxLength: 100));
            AlterColumn("Platform.DeviceAddresses", "InputNumber", c => c.String(maxLength: 100));
            AlterColumn("Platform.DeviceAddresses", "CallId", c => c.String(maxLength: 100));
            AlterColumn("Platform.DeviceAddresses", "PublicNumber", c => c.String(maxLength: 100));
            AlterColumn("Platform.DeviceAddresses", "LocalNumber", c => c.String(maxLength: 100));
            AlterColumn("Platform.DeviceAddresses", "NumberAddress", c => c.String(maxLength: 100));
            // Each index keys on one column of at most 100 characters, which is 200 bytes of
            // nvarchar and well within SQL Server's 900-byte index key limit.
            CreateIndex("Platform.Users", "CallId");
            CreateIndex("Platform.Users", "Firstname");
            CreateIndex("Platform.Users", "Lastname");
            CreateIndex("Platform.MessagingGroups", "Name");
            CreateIndex("Platform.MessagingGroups", "CallId");
            CreateIndex("Platform.DeviceAddresses", "InputNumber");
            CreateIndex("Platform.DeviceAddresses", "CallId");
            CreateIndex("Platform.DeviceAddresses", "PublicNumber");
            CreateIndex("Platform.DeviceAddresses", "LocalNumber");
            CreateIndex("Platform.DeviceAddresses", "NumberAddress");
        }
        
        /// <summary>
        /// Undoes Up in reverse order, so a rollback restores the unbounded, unindexed columns.
        /// </summary>
        public override void Down()
        {
            // SQL Server can't widen a column to nvarchar(max) while an index still keys on it, so
            // the indexes are dropped before the columns are altered, the reverse of Up.
            // Each DropIndex names the same single column its CreateIndex used in Up, so the
            // derived index names match.
            DropIndex("Platform.Users", new[] {"CallId"});
            DropIndex("Platform.Users", new[] {"Firstname"});
            DropIndex("Platform.Users", new[] {"Lastname"});
            DropIndex("Platform.MessagingGroups", new[] {"Name"});
            DropIndex("Platform.MessagingGroups", new[] {"CallId"});
            DropIndex("Platform.DeviceAddresses", new[] {"InputNumber"});
            DropIndex("Platform.DeviceAddresses", new[] {"CallId"});
            DropIndex("Platform.DeviceAddresses", new[] {"PublicNumber"});
            DropIndex("Platform.DeviceAddresses", new[] {"LocalNumber"});
            DropIndex("Platform.DeviceAddresses", new[] {"NumberAddress"});
            // c.String() with no length reverts the column to nvarchar(max), and the nullable
            // flags match those in Up, so only the width changes.
            AlterColumn("Platform.DeviceAddresses", "NumberAddress", c => c.String());
            AlterColumn("Platform.DeviceAddresses", "LocalNumber", c => c.String());
            AlterColumn("Platform.DeviceAddresses", "PublicNumber", c => c.String());
            AlterColumn("Platform.DeviceAddresses", "CallId", c => c.String());
            AlterColumn("Platform.DeviceAddresses", "InputNumber", c => c.String());
            AlterColumn("Platform.MessagingGroups", "CallId", c => c.String(nullable: false));
            AlterColumn("Platform.MessagingGroups", "Name", c => c.String(nullable: false));
            AlterColumn("Platform.Users", "Lastname", c => c.String(nullable: false));
            AlterColumn("Platform.Users", "Firstname", c => c.String(nullable: false));
            AlterColumn("Platform.Users", "CallId", c => c.String());
        }
    }
}
