namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters.Telligence
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;
    using AutoMapper;

    /// <summary>
    /// Turns a relational map between a platform item and a nurse-call item into its mapping row.
    /// </summary>
    public static class TelligenceMapConverter
    {
        public static TelligenceDeptMappingModel Convert(RelationalMapDataContract dataContract)
        {
            if (dataContract == null)
            {
                return null;
            }

            return new TelligenceDeptMappingModel
            {
                Id = dataContract.Id,
                AscomId = dataContract.AscomId,
                RemoteId = dataContract.RemoteId,
                Kind = dataContract.Kind,
                Owner = dataContract.Owner,
                Organization = dataContract.Organization
            };
        }

        /// <summary>
        /// A nurse-call organization as an entry of the pick list: its id, also as the remote id, and its description as the remote name.
        /// </summary>
        public static TelligenceDeptMappingModel Convert(SourceOrganizationDataContract dataContract)
        {
            return new TelligenceDeptMappingModel
            {
                Id = dataContract.Id,
                RemoteId = dataContract.Id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                RemoteName = dataContract.Description
            };
        }
    }
}
