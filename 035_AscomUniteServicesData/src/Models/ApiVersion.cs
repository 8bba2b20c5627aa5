/*
 * EF entity in the Platform schema for an API version (Major.Minor) with a row-version concurrency
 * token. It links to many ModuleApi entries, each through its own navigation property. It also
 * references a limitation and two operations, and holds separate SyncVersion and Version counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class ApiVersion : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// Concurrency token: EF checks it on update and delete and throws if the stored value no
        /// longer matches.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] RowVersion { get; set; }

        public int Major { get; set; }

        public int Minor { get; set; }

        /// <summary>
        /// Each ModuleApi navigation is a separate relationship with its own foreign key, so adding
        /// or removing one changes the model and needs a migration.
        /// </summary>
        public virtual ModuleApi ModuleApiAssignment { get; set; }

        public virtual ModuleApi ModuleApiConnection { get; set; }

        public virtual ModuleApi ModuleApiEvent { get; set; }

        public virtual ModuleApi ModuleApiEventElement { get; set; }

        public virtual ModuleApi ModuleApiIntegration { get; set; }

        public virtual ModuleApi ModuleApiInterface { get; set; }

        public virtual ModuleApi ModuleApiLocation { get; set; }

        public virtual ModuleApi ModuleApiRoomConfiguration { get; set; }

        public virtual ModuleApi ModuleApiSynchronization { get; set; }

        public virtual ModuleApi ModuleApiUser { get; set; }

        public virtual ModuleApi ModuleApiSourceTopology { get; set; }

        public virtual ModuleApi ModuleApiLicensing { get; set; }

        public virtual ModuleApi ModuleApiRtlsUser { get; set; }

        public virtual ModuleApi ModuleApiIntegrationEngine { get; set; }

        public virtual ModuleApi ModuleApiTranslation { get; set; }

        public virtual ModuleApi ModuleApiLocationMap { get; set; }

        public virtual ModuleApi ModuleApiServiceTask { get; set; }

        public virtual ModuleApi ModuleApiNumberPlan { get; set; }

        public virtual Limitation Limitation { get; set; }

        /// <summary>
        /// Operation and RequestOperation both reference Operation but are two distinct
        /// relationships.
        /// </summary>
        public virtual Operation Operation { get; set; }

        public virtual Operation RequestOperation { get; set; }

        /// <summary>
        /// SyncVersion and Version are plain ints, independent of Major and Minor.
        /// </summary>
        public int SyncVersion { get; set; }

        public int Version { get; set; }

        public virtual ModuleApi ModuleApiIpDect { get; set; }

        public virtual ModuleApi ModuleApiBroadcastMessagingGroup { get; set; }

        public virtual ModuleApi ModuleApiMulticastMessagingGroup { get; set; }

        public virtual ModuleApi ModuleApiSequentialMessagingGroup { get; set; }
    }
}
