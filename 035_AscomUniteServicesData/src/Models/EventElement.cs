/*
 * An event element with name, description, configuration and location flags and a module element
 * id. It has optional Integration and IntegrationTemplate links and its static values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class EventElement : IAuditedEntity
    {
        /// <summary>
        /// Nullable, so an element may have no template id.
        /// </summary>
        public Guid? TemplateId { get; set; }

        public bool AllowConfiguration { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Integer key by naming convention, which the database generates by default.
        /// </summary>
        public int Id { get; set; }

        public virtual Integration Integration { get; set; }

        public bool IsLocationElement { get; set; }

        public int ModuleEventElementId { get; set; }

        public string Name { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Starts empty, so static values can be added before the element is saved.
        /// </summary>
        public virtual ICollection<StaticEventElementValue> StaticEventElementValues { get; set; } = new HashSet<StaticEventElementValue>();

        public virtual IntegrationTemplate IntegrationTemplate { get; set; }
    }
}
