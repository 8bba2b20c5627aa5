/*
 * Defines the "guiders" schema as an Entity Framework 6 code-first migration. Up creates nineteen
 * tables: an Album, ImageSequence, PlateSolveImage, Equipment and GuidersTeam table, plus many
 * two-column map tables. Four foreign keys, each with cascade delete and its own index, link
 * ImageSequence to Album, PlateSolveImage to ImageSequence, and PlateSolveImageEquipmentMap to
 * both PlateSolveImage and Equipment. Down undoes the same work in reverse: it drops the foreign
 * keys, then the indexes, then every table Up created.
 */
namespace Ascom.Unite.Services.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Up calls CreateTable once per table. Each lambda maps column names to column builders.
        /// PrimaryKey, ForeignKey and Index are chained onto the table they belong to, so a new
        /// constraint goes on the CreateTable of its own table.
        /// </summary>
        public override void Up()
        {
            // Id is an identity column, so the database assigns it on insert. StartDate is
            // required. EndDate and AccessLevel are nullable, so a row can exist without them. The
            // two Binary columns have no length set.
            CreateTable(
                "guiders.Album",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    Title = c.String(),
                    Link = c.String(),
                    StartDate = c.DateTime(nullable: false),
                    EndDate = c.DateTime(),
                    AccessLevel = c.Int(),
                    LocationData = c.Binary(),
                    CoordinateData = c.Binary(),
                })
                .PrimaryKey(t => t.Id);
            
            // The Id of this table is the AlbumUserMapId that AlbumUserEquipmentMap and
            // AlbumUserGuidersMap store. No foreign key declares that link here, so nothing in the
            // database enforces it.
            CreateTable(
                "guiders.AlbumUserMap",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    EntityId = c.Guid(nullable: false),
                    LogInfo_CreatedDate = c.DateTimeOffset(nullable: false),
                    LogInfo_CreatedUser = c.String(),
                })
                .PrimaryKey(t => t.Id);
            
            // The map tables from here on hold only a pair of ids with a composite primary key.
            // Each pair can appear once, and inserting the same pair twice fails. Most of them
            // declare no foreign key, so the database does not check that either id exists.
            CreateTable(
                "guiders.EquipmentAlbumMap",
                c => new {
                    EquipmentId = c.Guid(nullable: false),
                    AlbumId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.EquipmentId, t.AlbumId });
            
            CreateTable(
                "guiders.GuidersAlbumMap",
                c => new {
                    GuidersTeamId = c.Guid(nullable: false),
                    AlbumId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.GuidersTeamId, t.AlbumId });
            
            CreateTable(
                "guiders.EquipmentGuidersMap",
                c => new {
                    EquipmentId = c.Guid(nullable: false),
                    GuidersTeamId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.EquipmentId, t.GuidersTeamId });
            
            CreateTable(
                "guiders.PlateSolveImageAlbumMap",
                c => new {
                    PlateSolveImageId = c.Guid(nullable: false),
                    AlbumId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.PlateSolveImageId, t.AlbumId });
            
            // Both key columns here are int, unlike the Guid pairs above. A value written to this
            // table must have the type declared for its column.
            CreateTable(
                "guiders.ImageSequenceEquipmentMap",
                c => new {
                    ImageSequenceId = c.Int(nullable: false),
                    EquipmentId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.ImageSequenceId, t.EquipmentId });
            
            CreateTable(
                "guiders.ImageSequenceGuidersMap",
                c => new {
                    ImageSequenceId = c.Int(nullable: false),
                    GuidersTeamId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.ImageSequenceId, t.GuidersTeamId });
            
            CreateTable(
                "guiders.PlateSolveImageGuidersMap",
                c => new {
                    PlateSolveImageId = c.Int(nullable: false),
                    GuidersTeamId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.PlateSolveImageId, t.GuidersTeamId });
            
            // This key mixes types: EquipmentId is a Guid and ImageSequenceId is an int.
            CreateTable(
                "guiders.EquipmentImageSequenceMap",
                c => new {
                    EquipmentId = c.Guid(nullable: false),
                    ImageSequenceId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.EquipmentId, t.ImageSequenceId });
            
            CreateTable(
                "guiders.GuidersImageSequenceMap",
                c => new {
                    GuidersTeamId = c.Guid(nullable: false),
                    ImageSequenceId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.GuidersTeamId, t.ImageSequenceId });
            
            CreateTable(
                "guiders.AlbumGuidersMap",
                c => new {
                    AlbumId = c.Int(nullable: false),
                    GuidersTeamId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.AlbumId, t.GuidersTeamId });
            
            CreateTable(
                "guiders.AlbumUserEquipmentMap",
                c => new {
                    AlbumUserMapId = c.Int(nullable: false),
                    EquipmentId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.AlbumUserMapId, t.EquipmentId });
            
            // AlbumUserMapId is an int while GuidersTeamId is a Guid. This is the same mix as in
            // the table above, but in the other order of types.
            CreateTable(
                "guiders.AlbumUserGuidersMap",
                c => new {
                    AlbumUserMapId = c.Int(nullable: false),
                    GuidersTeamId = c.Guid(nullable: false),
                })
                .PrimaryKey(t => new { t.AlbumUserMapId, t.GuidersTeamId });
            
            // AlbumId is non-nullable and carries a cascading foreign key to Album, so every
            // sequence needs an existing album. Deleting an album deletes its sequences. The index
            // on AlbumId serves lookups of the sequences for one album.
            CreateTable(
                "guiders.ImageSequence",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    StartDate = c.DateTime(nullable: false),
                    EndDate = c.DateTime(),
                    AlbumId = c.Int(nullable: false),
                    LocationData = c.Binary(),
                    CoordinateData = c.Binary(),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("guiders.Album", t => t.AlbumId, cascadeDelete: true)
                .Index(t => t.AlbumId);
            
            // Only ImageSequenceId gets a foreign key. AlbumId is a plain required int that the
            // database does not check. Every measurement column is a non-nullable int, so rows
            // must supply whole numbers for all of them. Cascades chain here: deleting Album 5
            // deletes the ImageSequence rows with AlbumId 5, then the PlateSolveImage rows
            // pointing at those sequences, then their PlateSolveImageEquipmentMap rows.
            CreateTable(
                "guiders.PlateSolveImage",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    EntityId = c.Guid(nullable: false),
                    AlbumId = c.Int(nullable: false),
                    TakenDate = c.DateTime(nullable: false),
                    ImageData = c.Binary(),
                    ResolutionX = c.Int(nullable: false),
                    ResolutionY = c.Int(nullable: false),
                    FocalLength = c.Int(nullable: false),
                    Width = c.Int(nullable: false),
                    Height = c.Int(nullable: false),
                    Longitude = c.Int(nullable: false),
                    Latitude = c.Int(nullable: false),
                    RightAscension = c.Int(nullable: false),
                    Declination = c.Int(nullable: false),
                    Orientation = c.Int(nullable: false),
                    Počet_hvězd = c.Int(nullable: false),
                    ImageSequenceId = c.Int(nullable: false),
                    GuiderType = c.Int(nullable: false),
                    Movement_Azimuth = c.Int(nullable: false),
                    Movement_Altitude = c.Int(nullable: false),
                    Attitude_Azimuth = c.Int(nullable: false),
                    Attitude_Altitude = c.Int(nullable: false),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("guiders.ImageSequence", t => t.ImageSequenceId, cascadeDelete: true)
                .Index(t => t.ImageSequenceId);
            
            // Both columns cascade, so deleting either a plate-solve image or a piece of equipment
            // removes the link rows for it. The column is named PlateSolveId, not
            // PlateSolveImageId, and Down refers to it by that name.
            CreateTable(
                "guiders.PlateSolveImageEquipmentMap",
                c => new {
                    PlateSolveId = c.Int(nullable: false),
                    EquipmentId = c.Int(nullable: false),
                })
                .PrimaryKey(t => new { t.PlateSolveId, t.EquipmentId })
                .ForeignKey("guiders.PlateSolveImage", t => t.PlateSolveId, cascadeDelete: true)
                .ForeignKey("guiders.Equipment", t => t.EquipmentId, cascadeDelete: true)
                .Index(t => t.PlateSolveId)
                .Index(t => t.EquipmentId);
            
            // Equipment rows carry both an identity Id and a required Guid EntityId. Precision 7
            // on CreatedDate gives a datetimeoffset(7) column with 100-nanosecond resolution in
            // SQL Server.
            CreateTable(
                "guiders.Equipment",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    EntityId = c.Guid(nullable: false),
                    Manufacturer = c.String(),
                    Model = c.String(),
                    FocalLengthMilliMeters = c.Int(nullable: false),
                    CreatedDate = c.DateTimeOffset(nullable: false, precision: 7),
                })
                .PrimaryKey(t => t.Id);
            
            // GuidersTeam has an identity Id and a required Guid EntityId. No foreign key in this
            // migration points at this table.
            CreateTable(
                "guiders.GuidersTeam",
                c => new {
                    Id = c.Int(nullable: false, identity: true),
                    EntityId = c.Guid(nullable: false),
                    Name = c.String(),
                })
                .PrimaryKey(t => t.Id);
            
        }
        
        /// <summary>
        /// Down must run in this order. Foreign keys go first because a table that a constraint
        /// still references cannot be dropped. The indexes follow, then the tables.
        /// </summary>
        public override void Down()
        {
            // These four calls remove exactly the four foreign keys declared in Up, named by
            // dependent table, column and principal table.
            DropForeignKey("guiders.PlateSolveImageEquipmentMap", "EquipmentId", "guiders.Equipment");
            DropForeignKey("guiders.PlateSolveImageEquipmentMap", "PlateSolveId", "guiders.PlateSolveImage");
            DropForeignKey("guiders.PlateSolveImage", "ImageSequenceId", "guiders.ImageSequence");
            DropForeignKey("guiders.ImageSequence", "AlbumId", "guiders.Album");
            // Up created these indexes explicitly through Index, so they are dropped by table and
            // column list before their tables go.
            DropIndex("guiders.PlateSolveImageEquipmentMap", new[] { "EquipmentId" });
            DropIndex("guiders.PlateSolveImageEquipmentMap", new[] { "PlateSolveId" });
            DropIndex("guiders.PlateSolveImage", new[] { "ImageSequenceId" });
            DropIndex("guiders.ImageSequence", new[] { "AlbumId" });
            // Once the constraints are gone, the table drops no longer depend on one another. The
            // list still removes child tables before the tables they pointed to.
            DropTable("guiders.GuidersTeam");
            DropTable("guiders.Equipment");
            DropTable("guiders.PlateSolveImageEquipmentMap");
            DropTable("guiders.PlateSolveImage");
            DropTable("guiders.ImageSequence");
            DropTable("guiders.AlbumUserGuidersMap");
            DropTable("guiders.AlbumUserEquipmentMap");
            DropTable("guiders.AlbumGuidersMap");
            DropTable("guiders.GuidersImageSequenceMap");
            DropTable("guiders.EquipmentImageSequenceMap");
            DropTable("guiders.PlateSolveImageGuidersMap");
            DropTable("guiders.ImageSequenceGuidersMap");
            DropTable("guiders.ImageSequenceEquipmentMap");
            DropTable("guiders.PlateSolveImageAlbumMap");
            DropTable("guiders.EquipmentGuidersMap");
            DropTable("guiders.GuidersAlbumMap");
            DropTable("guiders.EquipmentAlbumMap");
            DropTable("guiders.AlbumUserMap");
            // Album is dropped last. Together with the drops above, this removes all nineteen
            // tables that Up created.
            DropTable("guiders.Album");
        }
    }
}
