/*
 * Converts static event element value templates between entity and data contract forms, and turns
 * a template into a plain static value contract. Each method throws ArgumentNullException on null
 * input and converts the nested event element template through its own Convert or ConvertTemplate.
 */
using System;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class StaticEventElementValueTemplateConverter
    {
        public static StaticEventElementValueTemplateDataContract Convert(this StaticEventElementValueTemplate eventElementValue)
        {
            if (eventElementValue == null)
            {
                throw new ArgumentNullException("staticEventElementValue");
            }
            // EventId is null when no EventTemplate is linked. EventElementTemplate has no such
            // guard and is always passed to Convert.
            return new StaticEventElementValueTemplateDataContract
            {
                Id = eventElementValue.Id,
                EventId = eventElementValue.EventTemplate?.Id,
                EventElementTemplate = eventElementValue.EventElementTemplate.Convert(),
                StaticValue = eventElementValue.StaticValue
            };
        }

        public static StaticEventElementValueTemplate Convert(this StaticEventElementValueTemplateDataContract dataContract)
        {
            if (dataContract == null)
            {
                throw new ArgumentNullException(nameof(dataContract));
            }

            // This reverse mapping does not set EventTemplate from EventId, so the entity comes
            // back without its event link.
            return new StaticEventElementValueTemplate
            {
                Id = dataContract.Id,
                EventElementTemplate = dataContract.EventElementTemplate.Convert(),
                StaticValue = dataContract.StaticValue
            };
        }

        public static StaticEventElementValueDataContract ConvertTemplate(this StaticEventElementValueTemplate dataContract)
        {
            if (dataContract == null)
            {
                throw new ArgumentNullException(nameof(dataContract));
            }

            // Builds a value contract from the template. The element template is converted through
            // ConvertTemplate, the static value is kept, EventModel stays null, and no Id is
            // carried over.
            return new StaticEventElementValueDataContract
            {
                EventElement = dataContract.EventElementTemplate.ConvertTemplate(),
                StaticValue = dataContract.StaticValue,
                EventModel = null
            };
        }
    }
}
