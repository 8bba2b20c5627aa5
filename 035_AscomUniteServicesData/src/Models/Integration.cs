/*
 * Describes a configured integration in the StaffAllocation schema. It ties a driver, event
 * manager, module, site and integration template to its events, event elements, organizations, EHR
 * integrations, event assignments and location conditions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class Integration : IAuditedEntity, IDataLinkExtension
    {
        /// <summary>
        /// A separate copy from the TemplateRevision of the linked IntegrationTemplate, and nothing
        /// in this model keeps the two equal.
        /// </summary>
        public string TemplateRevision { get; set; }

        public virtual Driver Driver { get; set; }

        public virtual EventManager EventManager { get; set; }

        public bool HasPendingChanges { get; set; }

        public virtual ICollection<EventElement> EventElements { get; set; } = new HashSet<EventElement>();

        public virtual ICollection<Event> Events { get; set; } = new HashSet<Event>();

        /// <summary>
        /// An int key named Id, so by convention EF takes it as the primary key and as a database
        /// identity.
        /// </summary>
        public int Id { get; set; }

        public virtual Module Module { get; set; }

        public string Name { get; set; }

        public virtual ICollection<Organization> Organizations { get; set; } = new HashSet<Organization>();

        public virtual Site Site { get; set; }

        public virtual IntegrationTemplate Template { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual ICollection<EhrIntegration> EhrIntegrations { get; set; } = new HashSet<EhrIntegration>();

        public virtual ICollection<EventAssignment> EventAssignments { get; set; } = new HashSet<EventAssignment>();

        public virtual ICollection<LocationCondition> LocationConditions { get; set; } = new HashSet<LocationCondition>();

        /// <summary>
        /// The timeout is counted in seconds and held as a plain int, with no range rule in the
        /// model.
        /// </summary>
        public int EventTimeoutInSeconds { get; set; }
    }
}
