/*
 * Stores an integration template in the StaffAllocation schema: descriptive, licensing and version
 * text, template data, a binary module template, and the event assignment, event element, event,
 * location kind and static element templates it defines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("StaffAllocation")]
    public class IntegrationTemplate : IAuditedGuidEntity
    {
        public string SourceAddress { get; set; }

        public string TemplateData { get; set; }

        public bool Approved { get; set; }

        public string TemplateRevision { get; set; }

        public string Origin { get; set; }

        public bool Certified { get; set; }

        public bool Baseline { get; set; }

        public bool UsesEventManager { get; set; }

        public string RequiredPlugins { get; set; }

        public string LicenseInfo { get; set; }

        public int EventManagerVersion { get; set; }

        public bool IntegratedNurseCall { get; set; }

        public bool UseUniteIdForLocationCondition { get; set; }

        public string ExtensionData { get; set; }

        public string BuildDate { get; set; }

        public string Description { get; set; }

        public virtual ICollection<EventAssignmentTemplate> EventAssignments { get; set; } = new HashSet<EventAssignmentTemplate>();

        public virtual ICollection<EventElementTemplate> EventElements { get; set; } = new HashSet<EventElementTemplate>();

        /// <summary>
        /// The collection side of EventTemplate.IntegrationTemplate; EF pairs the two as one
        /// relationship because they are the only navigations between these types.
        /// </summary>
        public virtual ICollection<EventTemplate> EventTemplates { get; set; } = new HashSet<EventTemplate>();

        public Guid Id { get; set; }

        /// <summary>
        /// Holds IntegrationKind values, for example NurseCall (taken from the data contract),
        /// CareProvider 25 or CRM 26. It is a plain int, so the column also accepts other numbers.
        /// </summary>
        public int IntegrationKind { get; set; }

        /// <summary>
        /// The module template is held as raw bytes in a binary column.
        /// </summary>
        public byte[] ModuleTemplate { get; set; }

        public string Name { get; set; }

        public string ProductItemNumber { get; set; }

        public string ProductName { get; set; }

        public string ProductRevision { get; set; }

        /// <summary>
        /// A rowversion written by the database; as a concurrency token, it makes saving a template
        /// that changed since it was read raise a concurrency exception.
        /// </summary>
        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public virtual ICollection<TemplateLocationKind> LocationKinds { get; set; } = new HashSet<TemplateLocationKind>();

        public virtual ICollection<StaticEventElementValueTemplate> StaticEventElementTemplates { get; set; } = new HashSet<StaticEventElementValueTemplate>();

        public string SupportedVersions { get; set; }
    }
}
