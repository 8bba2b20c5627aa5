/*
 * Copies the Id and the raw JsonData of a ConfigAudit to its contract and back, with no parsing of
 * the JSON in either direction.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class ConfigAuditConverter
    {
        public static ConfigAuditDataContract Convert(this ConfigAudit auditTrail)
        {
            return new ConfigAuditDataContract
            {
                Id = auditTrail.Id,
                JsonData = auditTrail.JsonData,
            };
        }

        public static void Populate(this ConfigAudit target, ConfigAuditDataContract source)
        {
            // Unlike several other Populate methods here, the Id is overwritten from the contract.
            target.Id = source.Id;
            target.JsonData = source.JsonData;
        }
    }
}
