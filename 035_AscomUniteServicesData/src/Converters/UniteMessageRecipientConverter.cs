using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="UniteMessageRecipient"/> data type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class UniteMessageRecipientConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="item">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static UniteMessageRecipientDataContract Convert(this UniteMessageRecipient item)
        {
            // Builds the scalar fields first and adds the user afterwards, so both conversions
            // keep the same mapping.
            var contract = item.ConvertWithoutUser();
            contract.User = item.User != null ? item.User.ConvertWithThumbnail() : null;

            return contract;
        }


        /// <summary>
        /// Converts to data contract without user.
        /// </summary>
        /// <param name="item">The source model.</param>
        /// <returns>The data contract.</returns>
        public static UniteMessageRecipientDataContract ConvertWithoutUser(this UniteMessageRecipient item)
        {
            // The status integer is cast straight to the enum without range checking.
            return new UniteMessageRecipientDataContract
                   {
                       Id = item.Id,
                       Timestamp = item.Timestamp,
                       CallId = item.CallId,
                       Recipient = item.Recipient,
                       UniteMessageStatusKind = (UniteMessageStatusKindDataContract)item.UniteMessageStatusKind,
                       UsdResponseCode = item.UsdResponseCode,
                       UsdResponseReceivedServerUtc = item.UsdResponseReceivedServerUtc,
                       UnsHost = item.UnsHost
                   };
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract.</param>
        public static void Populate(this UniteMessageRecipient target, UniteMessageRecipientDataContract source)
        {
            // Id, Timestamp and UnsHost are not written from the contract.
            target.CallId = source.CallId;
            target.Recipient = source.Recipient;
            target.UniteMessageStatusKind = (int)source.UniteMessageStatusKind;
            target.UsdResponseCode = source.UsdResponseCode;
            target.UsdResponseReceivedServerUtc = source.UsdResponseReceivedServerUtc;
        }

        #endregion
    }
}
