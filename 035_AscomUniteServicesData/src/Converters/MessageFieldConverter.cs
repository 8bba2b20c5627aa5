using Ascom.Unite.Services.DataContracts;
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Message Field converter class.
    /// </summary>
    internal static class MessageFieldConverter
    {
        /// <summary>
        /// Converts the specified message field to its data contract form.
        /// </summary>
        /// <param name="messageField">The message field to convert.</param>
        /// <returns>
        /// The message field data contact.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">messageField</exception>
        public static MessageFieldDataContract Convert(this EhrMessageField messageField)
        {
            if (messageField == null)
            {
                throw new ArgumentNullException(nameof(messageField));
            }

            // The scalar fields are copied first and the children are attached afterwards, so both
            // directions share one field mapping.
            var messageFieldDataContract = messageField.ConvertWithoutChildren();

            // Children are converted recursively through Convert, so each level keeps its own
            // children. A null Children list stays null on the contract, while an empty list gives
            // an empty list.
            messageFieldDataContract.Children = messageField.Children?.ToList().Select(item => item.Convert()).ToList();

            return messageFieldDataContract;
        }

        /// <summary>
        /// Converts the specified message field to its model form.
        /// </summary>
        /// <param name="messageField">The message field to convert.</param>
        /// <returns>
        /// The message field model.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">messageField</exception>
        public static EhrMessageField Convert(this MessageFieldDataContract messageField)
        {
            if (messageField == null)
            {
                throw new ArgumentNullException(nameof(messageField));
            }
            // Children are never carried back into the model by this direction; only the top-level
            // field is built.
            return messageField.ConvertWithoutChildren();
        }

        /// <summary>
        /// Converts the specified message field to its data contract form without children.
        /// </summary>
        /// <param name="messageField">The message field to convert.</param>
        /// <returns>
        /// The message field data contact without children.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">messageField</exception>
        public static MessageFieldDataContract ConvertWithoutChildren(this EhrMessageField messageField)
        {
            if (messageField == null)
            {
                throw new ArgumentNullException(nameof(messageField));
            }
            // Only the five scalar fields are copied here. Children stay unset, so callers that
            // need the tree use Convert instead.
            return new MessageFieldDataContract
            {
                Id = messageField.Id,
                Description = messageField.Description,
                Value = messageField.Value,
                IsRepeating = messageField.IsRepeating,
                IsOptional = messageField.IsOptional
            };
        }

        /// <summary>
        /// Converts the specified message field to its model form without children.
        /// </summary>
        /// <param name="messageField">The message field to convert.</param>
        /// <returns>
        /// The message field model without children.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">messageField</exception>
        public static EhrMessageField ConvertWithoutChildren(this MessageFieldDataContract messageField)
        {
            if (messageField == null)
            {
                throw new ArgumentNullException(nameof(messageField));
            }
            return new EhrMessageField
            {
                Id = messageField.Id,
                Description = messageField.Description,
                Value = messageField.Value,
                IsRepeating = messageField.IsRepeating,
                IsOptional = messageField.IsOptional
            };
        }

        /// <summary>
        /// Populates the specified target using the passed source.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <exception cref="System.ArgumentNullException">source</exception>
        public static void Populate(this EhrMessageField target, MessageFieldDataContract source)
        {
            // Target is not checked, so a null target throws when the first property is set.
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Id is overwritten from the contract as well. A stored record populated from a
            // contract with another Id takes on that Id.
            target.Id = source.Id;
            target.Description = source.Description;
            target.Value = source.Value;
            target.IsRepeating = source.IsRepeating;
            target.IsOptional = source.IsOptional;
        }
    }
}
