/*
 * Builds a new EhrMessageField from an EhrMessageFieldTemplate, copying description, value and the
 * repeating and optional flags. The template's Id goes into TemplateId, not Id, so the new field
 * keeps a link back to the template it came from. ConvertToMessageField and Convert produce the
 * same result, and both throw ArgumentNullException on a null template.
 */
using Ascom.Unite.Services.Data.Models;
using System;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// Message Field Template converter class.
    /// </summary>
    internal static class MessageFieldTemplateConverter
    {
        /// <summary>
        /// Converts the specified message field template to message field.
        /// </summary>
        /// <param name="messageFieldTemplate">The message field template.</param>
        /// <exception cref="System.ArgumentNullException">messageFieldTemplate</exception>
        public static EhrMessageField ConvertToMessageField(this EhrMessageFieldTemplate messageFieldTemplate)
        {
            if (messageFieldTemplate == null)
            {
                throw new ArgumentNullException(nameof(messageFieldTemplate));
            }

            // Id is not assigned here, so the new field keeps the EhrMessageField default for it.
            return new EhrMessageField
            {
                Description = messageFieldTemplate.Description,
                Value = messageFieldTemplate.Value,
                IsRepeating = messageFieldTemplate.IsRepeating,
                TemplateId = messageFieldTemplate.Id,
                IsOptional = messageFieldTemplate.IsOptional,
            };
        }

        /// <summary>
        /// Performs the same mapping as ConvertToMessageField; a change to one should be mirrored
        /// in the other to keep them identical.
        /// </summary>
        public static EhrMessageField Convert(this EhrMessageFieldTemplate messageFieldTemplate)
        {
            if (messageFieldTemplate == null)
            {
                throw new ArgumentNullException(nameof(messageFieldTemplate));
            }

            return new EhrMessageField
            {
                Description = messageFieldTemplate.Description,
                Value = messageFieldTemplate.Value,
                IsRepeating = messageFieldTemplate.IsRepeating,
                TemplateId = messageFieldTemplate.Id,
                IsOptional = messageFieldTemplate.IsOptional,
            };
        }
    }
}
