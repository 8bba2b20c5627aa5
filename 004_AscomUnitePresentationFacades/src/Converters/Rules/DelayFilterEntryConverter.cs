namespace Ascom.Unite.Presentation.Facades.Converters.Rules
{
    using Ascom.Unite.Presentation.Facades.Models.Rules;
    using Ascom.Unite.Services.DataContracts.Rules;
    using System;

    /// <summary>
    /// The delay filter entry converter.
    /// </summary>
    internal static class DelayFilterEntryConverter
    {
        /// <summary>
        /// Converts the specified filter service entry <paramref name="delayFilterEntry" /> to corresponding presentation model object.
        /// </summary>
        /// <param name="delayFilterEntry">The <paramref name="delayFilterEntry" /> to convert.</param>
        /// <returns>The converted filter model.</returns>
        public static DelayFilterEntryDataContract Convert(this DelayFilterEntryModel delayFilterEntry)
        {
            // Both directions reject null with ArgumentNullException. Callers that map a whole
            // list therefore fail on the first null element instead of emitting a null entry.
            if (delayFilterEntry is null)
            {
                throw new ArgumentNullException(nameof(delayFilterEntry));
            }

            // Id, Delay and FilterText are copied one-to-one with no validation or unit change. A
            // Delay of zero or a negative value passes through unchanged, and so does a null or
            // empty FilterText.
            return new DelayFilterEntryDataContract
            {
                Id = delayFilterEntry.Id,
                Delay = delayFilterEntry.Delay,
                FilterText = delayFilterEntry.FilterText
            };
        }

        /// <summary>
        /// Converts the specified presentation model <paramref name="delayFilterEntry" /> to corresponding filter service node object.
        /// </summary>
        /// <param name="delayFilterEntry">The <paramref name="delayFilterEntry" /> to convert.</param>
        /// <returns>The converted filter service.</returns>
        public static DelayFilterEntryModel Convert(this DelayFilterEntryDataContract delayFilterEntry)
        {
            // This overload is chosen by the argument's static type. It is the counterpart of the
            // model-to-contract overload above, and the two must copy the same fields to keep a
            // round trip lossless.
            if (delayFilterEntry is null)
            {
                throw new ArgumentNullException(nameof(delayFilterEntry));
            }

            return new DelayFilterEntryModel
            {
                Id = delayFilterEntry.Id,
                Delay = delayFilterEntry.Delay,
                FilterText = delayFilterEntry.FilterText
            };
        }
    }
}
