/*
 * Maps event element templates between the storage model and the service data contract, in both
 * directions. It also turns a template into a concrete event element contract. Each method rejects
 * a null input with ArgumentNullException before it reads any property, and copies scalar fields
 * one by one.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using System;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    internal static class EventElementTemplateConverter
    {
        public static EventElementTemplateDataContract Convert(this EventElementTemplate eventElement)
        {
            if (eventElement == null)
            {
                throw new ArgumentNullException(nameof(eventElement));
            }

            return new EventElementTemplateDataContract
            {
                Id = eventElement.Id,
                Timestamp = eventElement.Timestamp,
                Name = eventElement.Name,
                Description = eventElement.Description,
                IsLocationElement = eventElement.IsLocationElement,
                ModuleEventElementId = eventElement.ModuleEventElementId,
                AllowConfiguration = eventElement.AllowConfiguration,
            };
        }

        /// <summary>
        /// Id and Timestamp are not copied, so the new model keeps their default values and is not
        /// tied to an existing record by this method.
        /// </summary>
        public static EventElementTemplate Convert(this EventElementTemplateDataContract dataContract)
        {
            if (dataContract == null)
            {
                throw new ArgumentNullException(nameof(dataContract));
            }

            return new EventElementTemplate
            {
                 Name = dataContract.Name,
                 Description = dataContract.Description,
                 IsLocationElement = dataContract.IsLocationElement,
                 AllowConfiguration = dataContract.AllowConfiguration,
                 ModuleEventElementId = dataContract.ModuleEventElementId,
            };
        }

        /// <summary>
        /// The result carries the template's Id as TemplateId rather than as its own Id. It also
        /// embeds a full conversion of the parent IntegrationTemplate, including all of that
        /// template's collections and license info, inside a new IntegrationDataContract.
        /// </summary>
        public static EventElementDataContract ConvertTemplate(this EventElementTemplate dataContract)
        {
            if (dataContract == null)
            {
                throw new ArgumentNullException(nameof(dataContract));
            }

            return new EventElementDataContract
            {
                 Name = dataContract.Name,
                 Description = dataContract.Description,
                 TemplateId = dataContract.Id,
                 ModuleEventElementId = dataContract.ModuleEventElementId,
                 AllowConfiguration = dataContract.AllowConfiguration,
                 IsLocationElement = dataContract.IsLocationElement,
                 Integration = new IntegrationDataContract
                 {
                     Template = dataContract.IntegrationTemplate.Convert(),
                 },
            };
        }
    }
}
