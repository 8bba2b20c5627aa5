/*
 * Maps an EventManager entity to its data contract and copies contract values back onto an entity.
 * Convert reads every listed field, including the ids. Populate writes only address, version,
 * version date and the two database fields, so Id, Timestamp and the integration link on the
 * target keep their stored values.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// EventManager converter class.
    /// </summary>
    internal static class EventManagerConverter
    {
        /// <summary>
        /// Simple method converting EventManager to EventManagerDataContract
        /// </summary>
        public static EventManagerDataContract Convert(this EventManager item)
        {
            // A missing Integration yields IntegrationId 0 rather than a null dereference, so 0
            // stands for no linked integration in the contract.
            return new EventManagerDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Address = item.Address,
                Version = item.Version,
                VersionDate = item.VersionDate,
                IntegrationId = item.Integration?.Id ?? 0,
                FactoryDb = item.FactoryDb,
                CurrentDb = item.CurrentDb,
            };
        }

        /// <summary>
        /// Populate the EventManager with the EventManagerDataContract data
        /// </summary>
        public static void Populate(this EventManager target, EventManagerDataContract source)
        {
            target.Address = source.Address;
            target.VersionDate = source.VersionDate;
            target.Version = source.Version;
            target.FactoryDb = source.FactoryDb;
            target.CurrentDb = source.CurrentDb;
        }
    }
}
