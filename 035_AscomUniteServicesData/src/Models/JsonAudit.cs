using System;
using System.Collections.Generic;

namespace Ascom.Unite.Services.Data.Models
{
    /// <summary>
    /// One audited change; a list of these is stored as JSON in a ConfigAudit row.
    /// </summary>
    public class JsonAudit
    {
        public JsonEntity Entity { get; set; }

        public Dictionary<object, object> CurrentValues { get; set; }

        public Dictionary<object, object> OriginalValues { get; set; }

        public class JsonEntity
        {
            public string Id { get; set; }

            public string EntityState { get; set; }

            public string AuditEntity { get; set; }

            public string RelatedEntity { get; set; }

            public string RelatedId { get; set; }

            public DateTimeOffset OccuredAt { get; set; }

            public string UserName { get; set; }

            public string Source { get; set; }
        }
    }

    /// <summary>
    /// The change description an AuditTrail row stores as JSON: one entry per changed field.
    /// </summary>
    public class AuditTrailData : List<AuditTrailData.Field>
    {
        public void Add(string name, string oldValue, string newValue)
        {
            Add(new Field { Name = name, OldValue = oldValue, NewValue = newValue });
        }

        public class Field
        {
            public string Name { get; set; }

            public string OldValue { get; set; }

            public string NewValue { get; set; }
        }
    }
}
