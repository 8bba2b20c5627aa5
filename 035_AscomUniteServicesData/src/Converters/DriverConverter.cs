/*
 * Maps a Driver model to its data contract for reading. It also copies editable fields from a
 * contract back onto an existing Driver for updates. The two directions are not symmetric: Convert
 * copies every field plus the settings, while Populate writes only a subset.
 */
using System.Collections.Generic;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class DriverConverter
    {
        /// <summary>
        /// IntegrationKind is cast between enum and int in both directions, so the two enums must
        /// share numeric values. A missing Integration yields IntegrationId 0.
        /// </summary>
        public static DriverDataContract Convert(this Driver item)
        {
            var driverDataContract = new DriverDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                IntegrationId = item.Integration?.Id ?? 0,
                IntegrationKind = (IntegrationKindDataContract)item.IntegrationKind,
                Name = item.Name,
                ExternalId = item.ExternalId,
                Created = item.Created,
                LastUpdate = item.LastUpdate,
                Version = item.Version,
                Settings = new List<SettingDataContract>()
            };

            // Settings already starts as an empty list, so callers get an empty list rather than
            // null when the model has none.
            if (item.Settings != null)
            {
                foreach (var setting in item.Settings)
                {
                    driverDataContract.Settings.Add(SettingConverter.Convert(setting));
                }
            }

            return driverDataContract;
        }

        // Using this for update purposes
        public static void Populate(this Driver target, DriverDataContract source)
        {
            // Id, Created, LastUpdate, Integration and Settings on the target are left as they
            // were.
            target.Name = source.Name;
            target.IntegrationKind = (int)source.IntegrationKind;
            target.Version = source.Version;
            target.ExternalId = source.ExternalId;
            target.Timestamp = source.Timestamp;
        }
    }
}
