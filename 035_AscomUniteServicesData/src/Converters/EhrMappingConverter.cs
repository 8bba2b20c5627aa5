/*
 * Converts EHR mappings between model and data contract, and updates an existing model from a
 * contract. Each mapping links an element, an optional translation table and an optional message
 * field. The element and the message field go through ConvertWithoutChildren, so the nested
 * objects do not pull in their own child collections. Any of the three links that is null on the
 * source stays null on the result.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrMappingConverter
    {
        public static EhrMappingDataContract Convert(this EhrMapping ehrMapping)
        {
            if (ehrMapping == null)
            {
                throw new ArgumentNullException(nameof(ehrMapping));
            }

            var ehrMappingDataContract = new EhrMappingDataContract
            {
                Id = ehrMapping.Id,
                EhrElement = ehrMapping.EhrElement?.ConvertWithoutChildren(),
                Prefix = ehrMapping.Prefix,
                Postfix = ehrMapping.Postfix,
                EhrTranslationTable = ehrMapping.EhrTranslationTable?.Convert(),
                MessageField = ehrMapping.EhrMessageField?.ConvertWithoutChildren(),
                IsStatic = ehrMapping.IsStatic,
                MaxLength = ehrMapping.MaxLength,
                StaticValue = ehrMapping.StaticValue
            };

            return ehrMappingDataContract;
        }

        // Using this for updated purpose
        public static void Populate(this EhrMapping target, EhrMappingDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Id is overwritten as well. The three related objects are replaced with newly built
            // instances rather than edited in place, and a null on the source clears that link on
            // the target.
            target.Id = source.Id;
            target.Prefix = source.Prefix;
            target.Postfix = source.Postfix;
            target.IsStatic = source.IsStatic;
            target.MaxLength = source.MaxLength;
            target.StaticValue = source.StaticValue;
            target.EhrTranslationTable = source.EhrTranslationTable != null ? source.EhrTranslationTable.Convert() : null;
            target.EhrMessageField = source.MessageField != null ? source.MessageField.ConvertWithoutChildren() : null;
            target.EhrElement = source.EhrElement != null ? source.EhrElement.ConvertWithoutChildren() : null;
        }

        public static EhrMapping Convert(this EhrMappingDataContract ehrMapping)
        {
            if (ehrMapping == null)
            {
                throw new ArgumentNullException(nameof(ehrMapping));
            }

            // Mirrors the model-to-contract Convert, with the contract's MessageField mapped onto
            // EhrMessageField.
            var ehrMappingDataContract = new EhrMapping
            {
                Id = ehrMapping.Id,
                EhrElement = ehrMapping.EhrElement != null ? ehrMapping.EhrElement.ConvertWithoutChildren() : null,
                Prefix = ehrMapping.Prefix,
                Postfix = ehrMapping.Postfix,
                EhrTranslationTable = ehrMapping.EhrTranslationTable != null ? ehrMapping.EhrTranslationTable.Convert() : null,
                EhrMessageField = ehrMapping.MessageField != null ? ehrMapping.MessageField.ConvertWithoutChildren() : null,
                IsStatic = ehrMapping.IsStatic,
                MaxLength = ehrMapping.MaxLength,
                StaticValue = ehrMapping.StaticValue
            };

            return ehrMappingDataContract;
        }
    }
}
