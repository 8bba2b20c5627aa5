/*
 * Maps static event element values between the model and its data contract in both directions,
 * copies only the static value onto an existing model, and turns a data contract into a template
 * contract. Every method throws ArgumentNullException when the input it reads is null. Conversion
 * from the model builds nested element and event contracts only when those links are set.
 * Conversion from the contract always builds a new EventElement and fills it through
 * EventElementConverter.Populate.
 */
using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class StaticEventElementValueConverter
    {
        #region Convert

        public static StaticEventElementValueDataContract Convert(this StaticEventElementValue modelStaticEventElementValue)
        {
            if (modelStaticEventElementValue == null)
            {
                throw new ArgumentNullException(nameof(modelStaticEventElementValue));
            }

            // The event element contract gets Id, ModuleEventElementId, Name and Description, but
            // the event contract carries only the Id. A missing model link becomes null rather
            // than an empty contract.
            var staticEventElementValue = new StaticEventElementValueDataContract
            {
                Id = modelStaticEventElementValue.Id,
                Timestamp = modelStaticEventElementValue.Timestamp,
                EventElement = modelStaticEventElementValue.EventElement == null ? null : new EventElementDataContract
                {
                    Id = modelStaticEventElementValue.EventElement.Id,
                    ModuleEventElementId = modelStaticEventElementValue.EventElement.ModuleEventElementId,
                    Name = modelStaticEventElementValue.EventElement.Name,
                    Description = modelStaticEventElementValue.EventElement.Description
                },
                EventModel = modelStaticEventElementValue.Event == null ? null : new EventDataContract
                {
                    Id = modelStaticEventElementValue.Event.Id
                },
                StaticValue = modelStaticEventElementValue.StaticValue
            };

            return staticEventElementValue;
        }

        public static StaticEventElementValue Convert(this StaticEventElementValueDataContract staticEventElementValue)
        {
            if (staticEventElementValue == null)
            {
                throw new ArgumentNullException("staticEventElement Data Contract");
            }

            // A fresh EventElement is created on every call, so the returned model never holds the
            // contract's element object itself. Only Id, Timestamp, EventElement and StaticValue
            // are set on the new model.
            var eventElement = new EventElement();
            EventElementConverter.Populate(eventElement, staticEventElementValue.EventElement);

            var lightWeightModel = new StaticEventElementValue
            {
                Id = staticEventElementValue.Id,
                Timestamp = staticEventElementValue.Timestamp,
                EventElement = eventElement,
                StaticValue = staticEventElementValue.StaticValue,
            };

            return lightWeightModel;
        }

        #endregion

        #region Populate

        /// <summary>
        /// Only StaticValue is copied; the target's Id, Timestamp, element and event stay as they
        /// were.
        /// </summary>
        public static void Populate(this StaticEventElementValue target, StaticEventElementValueDataContract source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            target.StaticValue = source.StaticValue;
        }

        #endregion

        #region Setting up Templates

        public static StaticEventElementValueTemplateDataContract ConvertToTemplate(this StaticEventElementValueDataContract staticEventElementValue)
        {
            if (staticEventElementValue == null)
            {
                throw new ArgumentNullException("StaticEventElement");
            }

            // The template gets a new Guid rather than the source Id, so two calls on the same
            // contract produce two templates with different Ids.
            var result = new StaticEventElementValueTemplateDataContract()
            {
                StaticValue = staticEventElementValue.StaticValue,
                Timestamp = staticEventElementValue.Timestamp,
                Id = Guid.NewGuid()
            };

            return result;
        }

        #endregion
    }
}
