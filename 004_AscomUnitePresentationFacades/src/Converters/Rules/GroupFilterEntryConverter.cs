namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;

    /// <summary>
    /// The group filter entry converter.
    /// </summary>
    internal static class GroupFilterEntryConverter
    {
        /// <summary>
        /// Converts the specified filter entry <paramref name="filterEntry" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="filterEntry">The <paramref name="filterEntry" /> to convert.</param>
        /// <returns>The converted filter model.</returns>
        public static GroupFilterEntryDataContract ConvertGroup(this FilterEntryModel filterEntry)
        {
            // The name ConvertGroup avoids a clash with PassFilterEntryConverter.Convert, which
            // extends the same FilterEntryModel type. A second Convert overload on it would be
            // ambiguous.
            if (filterEntry is null)
            {
                throw new ArgumentNullException(nameof(filterEntry));
            }

            // Only Id and FilterText exist on a group entry. A null argument throws, so a null
            // element in a model list aborts the whole group-filter conversion.
            return new GroupFilterEntryDataContract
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
        public static FilterEntryModel Convert(this GroupFilterEntryDataContract filterEntry)
        {
            if (filterEntry is null)
            {
                throw new ArgumentNullException(nameof(filterEntry));
            }

            // Produces the shared FilterEntryModel. The screen cannot tell group and pass entries
            // apart by type, only by which filter's collection holds them.
            return new FilterEntryModel
            {
                Id = filterEntry.Id,
                FilterText = filterEntry.FilterText
            };
        }
    }
}
