/*
 * Creates a new EhrElement from a template element, copying its display and matching settings and
 * converting its category.
 */
using System;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrElementTemplateConverter
    {
        public static EhrElement Convert(this EhrElementTemplate ehrElement)
        {
            if (ehrElement == null)
            {
                throw new ArgumentNullException(nameof(ehrElement));
            }

            // The new element's Id is left at its default, and TemplateId records the template's
            // Id, which links the instance back to the template it came from.
            var newEhrElement = new EhrElement
            {
                DisplayName = ehrElement.DisplayName,
                ProtocolName = ehrElement.ProtocolName,
                Criteria = ehrElement.Criteria,
                Comparison = ehrElement.Comparison,
                Mandatory = ehrElement.Mandatory,
                IsAttribute = ehrElement.IsAttribute,
                RepeatingSegment = ehrElement.RepeatingSegment,
                TemplateId = ehrElement.Id,
                EhrCategory = ehrElement.EhrCategory.Convert(),
                VisibleInUi = ehrElement.VisibleInUi,
                Required = ehrElement.Required,
                Order = ehrElement.Order
            };

            return newEhrElement;
        }
    }
}
