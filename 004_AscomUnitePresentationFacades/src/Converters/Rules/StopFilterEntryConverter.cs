/*
 * Copies a filter entry's Id and FilterText between FilterEntryModel and
 * StopFilterEntryDataContract. The stop filter converter uses ConvertStop for outgoing entries and
 * Convert for incoming ones.
 */
using Ascom.Unite.Presentation.Facades.Models.Rules;
using Ascom.Unite.Services.DataContracts.Rules;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    [ExcludeFromCodeCoverage]
    internal static class StopFilterEntryConverter
    {
        public static StopFilterEntryDataContract ConvertStop(this FilterEntryModel stopFilterEntry)
        {
            // A null entry throws, so one null in a stop filter's FilterEntries aborts conversion
            // of the whole filter.
            if (stopFilterEntry is null)
            {
                throw new ArgumentNullException(nameof(stopFilterEntry));
            }

            return new StopFilterEntryDataContract
            {
                Id = stopFilterEntry.Id,
                FilterText = stopFilterEntry.FilterText
            };
        }
        public static FilterEntryModel Convert(this StopFilterEntryDataContract stopFilterEntry)
        {
            if (stopFilterEntry is null)
            {
                throw new ArgumentNullException(nameof(stopFilterEntry));
            }

            return new FilterEntryModel
            {
                Id = stopFilterEntry.Id,
                FilterText = stopFilterEntry.FilterText
            };
        }
    }
}
