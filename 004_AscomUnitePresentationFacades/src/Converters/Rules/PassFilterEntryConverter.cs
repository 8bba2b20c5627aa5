namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;

    /// <summary>
    /// The pass filter entry converter.
    /// </summary>
    internal static class PassFilterEntryConverter
    {
        /// <summary>
        /// Converts the specified filter entry <paramref name="filterEntry" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="filterEntry">The <paramref name="filterEntry" /> to convert.</param>
        /// <returns>The converted filter model.</returns>
        public static PassFilterEntryDataContract Convert(this FilterEntryModel filterEntry)
        {
            // This Convert extends the same FilterEntryModel as
            // GroupFilterEntryConverter.ConvertGroup. Renaming either one to the other's name
            // would make the call sites ambiguous.
            if (filterEntry is null)
            {
                throw new ArgumentNullException(nameof(filterEntry));
            }

            // Only Id and FilterText are copied. Any other state on the model entry is dropped.
            return new PassFilterEntryDataContract
            {
                Id = filterEntry.Id,
                FilterText = filterEntry.FilterText
            };
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="filterEntry" /> to corresponding filter node object.
        /// </summary>
        /// <param name="filterEntry">The <paramref name="filterEntry" /> to convert.</param>
        /// <returns>The converted filter entry.</returns>
        public static FilterEntryModel Convert(this PassFilterEntryDataContract filterEntry)
        {
            if (filterEntry is null)
            {
                throw new ArgumentNullException(nameof(filterEntry));
            }

            // Produces the same FilterEntryModel type as group entries use, so both filter screens
            // can share one entry editor.
            return new FilterEntryModel
            {
                Id = filterEntry.Id,
                FilterText = filterEntry.FilterText
            };
        }
    }
}
