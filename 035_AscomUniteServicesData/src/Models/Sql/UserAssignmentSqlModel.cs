/*
 * Flat row model for user assignment data. It uses plain ids instead of navigation properties, so
 * rows can be filled directly from query columns.
 */
using System;

namespace Ascom.Unite.Services.Data.Models.Sql
{
    public class UserAssignmentSqlModel
    {
        public int Id { get; set; }
        /// <summary>
        /// Raw row version bytes, carried as a plain value with no concurrency attributes on this
        /// model.
        /// </summary>
        public byte[] Timestamp { get; set; }
        public int LocationId { get; set; }
        /// <summary>
        /// The nullable user, team, team kind and device address ids allow rows where any of these
        /// is absent.
        /// </summary>
        public int? UserId { get; set; }
        public int? TeamId { get; set; }
        public int? TeamKind { get; set; }
        public int? DeviceAddressId { get; set; }
        public int EventId { get; set; }
        public Guid EventKind { get; set; }
        public int ModuleEventId { get; set; }
        public int WorkShiftId { get; set; }
        public int Level { get; set; }
        public bool IsOverride { get; set; }
        public int AssignableLevels { get; set; }
        public int OwnerId { get; set; }
    }
}
