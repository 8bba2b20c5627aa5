/*
 * Converts EHR elements between the persistence model and the data contract in both directions,
 * and updates an existing model from a contract. The full Convert methods build the flat element
 * with ConvertWithoutChildren and then attach its mappings. Each mapping converts its own element
 * with ConvertWithoutChildren, which stops the element-to-mapping-to-element chain from recursing.
 * Populate is the update path and leaves identity and relations on the target untouched.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrElementConverter
    {
        public static EhrElementDataContract Convert(this EhrElement ehrElement)
        {
            if (ehrElement == null)
            {
                throw new ArgumentNullException(nameof(ehrElement));
            }

            var ehrElementDataContract = ConvertWithoutChildren(ehrElement);
            
            // ToList materialises the mappings before Select, and the outer ToList makes the
            // result a concrete list. A null collection stays null rather than becoming empty.
            ehrElementDataContract.EhrMappings = ehrElement.EhrMappings?.ToList().Select(item => item.Convert()).ToList();

            return ehrElementDataContract;
        }

        public static EhrElement Convert(this EhrElementDataContract ehrElement)
        {
            if (ehrElement == null)
            {
                throw new ArgumentNullException(nameof(ehrElement));
            }

            var modelEhrElement = ConvertWithoutChildren(ehrElement);

            modelEhrElement.EhrMappings = ehrElement.EhrMappings?.ToList().Select(item => item.Convert()).ToList();

            return modelEhrElement;
        }

        /// <summary>
        /// EhrIntegration must be non-null here, because its Id is read directly. TemplateId is
        /// copied across as well.
        /// </summary>
        public static EhrElementDataContract ConvertWithoutChildren(this EhrElement ehrElement)
        {
            if (ehrElement == null)
            {
                throw new ArgumentNullException(nameof(ehrElement));
            }

            return new EhrElementDataContract
            {
                Id = ehrElement.Id,
                DisplayName = ehrElement.DisplayName,
                Criteria = ehrElement.Criteria,
                Comparison = ehrElement.Comparison,
                ProtocolName = ehrElement.ProtocolName,
                Mandatory = ehrElement.Mandatory,
                Required = ehrElement.Required,
                RepeatingSegment = ehrElement.RepeatingSegment,
                IsAttribute = ehrElement.IsAttribute,
                Order = ehrElement.Order,
                VisibleInUi = ehrElement.VisibleInUi,
                EhrIntegrationId = ehrElement.EhrIntegration.Id,
                TemplateId = ehrElement.TemplateId
            };
        }

        /// <summary>
        /// This is the reverse of the flat conversion. TemplateId and the EHR integration are not
        /// set, so the new model keeps their defaults.
        /// </summary>
        public static EhrElement ConvertWithoutChildren(this EhrElementDataContract ehrElement)
        {
            if (ehrElement == null)
            {
                throw new ArgumentNullException(nameof(ehrElement));
            }

            return new EhrElement
            {
                Id = ehrElement.Id,
                DisplayName = ehrElement.DisplayName,
                ProtocolName = ehrElement.ProtocolName,
                Criteria = ehrElement.Criteria,
                Comparison = ehrElement.Comparison,
                Mandatory = ehrElement.Mandatory,
                Required = ehrElement.Required,
                RepeatingSegment = ehrElement.RepeatingSegment,
                IsAttribute = ehrElement.IsAttribute,
                Order = ehrElement.Order,
                VisibleInUi = ehrElement.VisibleInUi
            };
        }

        // Using this for updated purpose
        public static void Populate(this EhrElement target, EhrElementDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Copies the ten editable scalar fields. Id, TemplateId, the EHR integration and
            // EhrMappings on the target stay as they were.
            target.DisplayName = source.DisplayName;
            target.ProtocolName = source.ProtocolName;
            target.RepeatingSegment = source.RepeatingSegment;
            target.Mandatory = source.Mandatory;
            target.Criteria = source.Criteria;
            target.Comparison = source.Comparison;
            target.Required = source.Required;
            target.IsAttribute = source.IsAttribute;
            target.VisibleInUi = source.VisibleInUi;
            target.Order = source.Order;
        }
    }
}
