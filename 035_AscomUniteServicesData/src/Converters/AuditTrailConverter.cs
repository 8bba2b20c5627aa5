/*
 * Maps AuditTrail records to contracts and back, handling the audit payload both as a raw JSON
 * string and as a typed object through Newtonsoft.Json.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class AuditTrailConverter
    {
        /// <summary>
        /// Fills AuditDataAsObject by deserializing AuditData as JSON. When the string is null or
        /// empty, deserialization is skipped and the object stays null; malformed JSON throws from
        /// JsonConvert.
        /// </summary>
        public static AuditTrailDataContract Convert(this AuditTrail auditTrail)
        {
            return new AuditTrailDataContract
            {
                Id = auditTrail.Id,
                AuditData = auditTrail.AuditData,
                AuditDataAsObject = string.IsNullOrEmpty(auditTrail.AuditData) ? null : JsonConvert.DeserializeObject<AuditTrailObjectDataContract>(auditTrail.AuditData),
                AuditEntity = auditTrail.AuditEntity,
                AuditId = auditTrail.AuditId,
                OccuredAt = auditTrail.OccuredAt,
                Operation = auditTrail.Operation,
                RelatedEntity = auditTrail.RelatedEntity,
                RelatedId = auditTrail.RelatedId,
                Username = auditTrail.Username
            };
        }
        
        public static void Populate(this AuditTrail target, AuditTrailDataContract source)
        {
            target.Id = source.Id;
            // The typed object takes precedence over the raw string: when both are set, AuditData
            // is rebuilt from the object and the contract's string is ignored. Null properties are
            // left out of the serialized JSON.
            if (source.AuditDataAsObject != null)
            {
                target.AuditData = JsonConvert.SerializeObject(source.AuditDataAsObject, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            }
            else
            {
                target.AuditData = source.AuditData;
            }

            target.AuditEntity = source.AuditEntity;
            target.AuditId = source.AuditId;
            target.OccuredAt = source.OccuredAt;
            target.Operation = source.Operation;
            target.RelatedEntity = source.RelatedEntity;
            target.RelatedId = source.RelatedId;
            target.Username = source.Username;
        }
    }
}
