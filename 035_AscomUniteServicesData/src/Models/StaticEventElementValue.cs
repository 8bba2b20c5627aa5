/*
 * Entity in the StaffAllocation schema that holds a fixed string value. It is linked to an event
 * element, an event and an integration through virtual navigation properties that EF can load
 * lazily.
 */
using Ascom.Unite.UtilityLibrary.EntityFramework;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class StaticEventElementValue : IAuditedEntity
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }

        /// <summary>
        /// EF adds this row version to the WHERE clause of updates and deletes. A row changed by
        /// someone else after it was read makes SaveChanges throw a concurrency exception.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual EventElement EventElement { get; set; }

        public virtual Event Event { get; set; }

        public string StaticValue { get; set; }

        public virtual Integration Integration { get; set; }
    }
}
