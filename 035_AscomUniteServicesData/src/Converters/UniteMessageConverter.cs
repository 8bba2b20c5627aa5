using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Provides the extension methods for converting the <see cref="UniteMessage"/> type.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    static class UniteMessageConverter
    {
        #region Extensions

        /// <summary>
        /// Converts the source data model to target data contract.
        /// </summary>
        /// <param name="item">The source data model.</param>
        /// <returns>
        /// The data contract model.
        /// </returns>
        public static UniteMessageDataContract Convert(this UniteMessage item)
        {
            // Both Convert and ConvertWithoutUser share ConvertBase so the scalar fields stay
            // identical between them.
            var contract = ConvertBase(item);

            // The sender gets its thumbnail; recipients below are converted with their users too.
            contract.User = item.User != null ? item.User.ConvertWithThumbnail() : null;
            // UniteMessageRecipients must be loaded; a null collection throws.
            contract.Recipients = item.UniteMessageRecipients.Select(r => r.Convert()).ToList();

            return contract;
        }

        /// <summary>
        /// Converts to data contract without user.
        /// </summary>
        /// <param name="item">The source model.</param>
        /// <returns>The data contract model.</returns>
        public static UniteMessageDataContract ConvertWithoutUser(this UniteMessage item)
        {
            var contract = ConvertBase(item);
            
            // User is left unset and recipients also omit their users.
            contract.Recipients = item.UniteMessageRecipients.Select(r => r.ConvertWithoutUser()).ToList();

            return contract;
        }

        /// <summary>
        /// Populates the source data contract into the target data model.
        /// </summary>
        /// <param name="target">The target model.</param>
        /// <param name="source">The source data contract.</param>
        public static void Populate(this UniteMessage target, UniteMessageDataContract source)
        {
            // Id, Timestamp, Sender, UspId, Site and the server creation time are not written from
            // the contract.
            target.CreationTimeClientLocal = source.CreationTimeClientLocal;
            target.IsDeleteMessage = source.IsDeleteMessage;
            target.Message = source.Message;
            target.Title = source.Title;
            // Enums are stored as their integer values, so renumbering a contract enum changes
            // what is stored.
            target.MessageKind = (int)source.MessageKind;
            target.UspIndicationCode = (int)source.IndicationKind;
            target.PriorityKind = (int)source.PriorityKind;
            target.UsdPriority = source.UsdPriority;
            target.UspPriority = source.UspPriority;
        }

        /// <summary>
        /// Populates the specified target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        public static void Populate(this UniteMessageDataContract target, UniteMessageDataContract source)
        {
            // Copies the same client-editable fields as the model overload, onto another contract.
            target.CreationTimeClientLocal = source.CreationTimeClientLocal;
            target.IsDeleteMessage = source.IsDeleteMessage;
            target.Message = source.Message;
            target.Title = source.Title;
            target.MessageKind = source.MessageKind;
            target.IndicationKind = source.IndicationKind;
            target.PriorityKind = source.PriorityKind;
            target.UsdPriority = source.UsdPriority;
            target.UspPriority = source.UspPriority;
        }

        #endregion
        
        #region Non-public methods

        /// <summary>
        /// Converts the base.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Base of contract.</returns>
        private static UniteMessageDataContract ConvertBase(this UniteMessage item)
        {
            // Stored integers are cast straight to enums; an unknown value passes through as an
            // undefined member instead of failing.
            return new UniteMessageDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                CreationTimeServerUtc = item.CreationTimeServerUtc,
                CreationTimeClientLocal = item.CreationTimeClientLocal,
                IsDeleteMessage = item.IsDeleteMessage,
                Message = item.Message,
                Title = item.Title,
                Sender = item.Sender,
                MessageKind = (UniteMessageKindDataContract)item.MessageKind,
                IndicationKind = (UniteMessageUspIndicationCodeKindDataContract)item.UspIndicationCode,
                PriorityKind = (UniteMessagePriorityKindDataContract)item.PriorityKind,
                UsdPriority = item.UsdPriority,
                UspId = item.UspId,
                UspPriority = item.UspPriority,
                Site = item.Site != null ? item.Site.Convert() : null
            };
        }

        #endregion
    }
}
