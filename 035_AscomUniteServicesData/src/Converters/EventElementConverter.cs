using System;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
   /// <summary>
   /// Provides extension methods for "event element" related objects.
   /// </summary>
   static class EventElementConverter
   {
      /// <summary>
      /// Converts the source data model to target data contract.
      /// </summary>
      /// <param name="modelEventElement">The source data model.</param>
      /// <returns>The data contract model.</returns>
      public static EventElementDataContract Convert(this EventElement modelEventElement)
      {
         // Null input throws rather than producing an empty contract.
         if (modelEventElement == null)
            throw new ArgumentNullException("modelEventElement");

         return new EventElementDataContract
                {
                   Id = modelEventElement.Id,
                   Timestamp = modelEventElement.Timestamp,
                   Name = modelEventElement.Name,
                   Description = modelEventElement.Description,
                   IsLocationElement = modelEventElement.IsLocationElement,
                   Integration = modelEventElement.Integration == null ? null : new IntegrationDataContract { Id = modelEventElement.Integration.Id },
                   ModuleEventElementId = modelEventElement.ModuleEventElementId,
                   TemplateId = modelEventElement.TemplateId,
                   AllowConfiguration = modelEventElement.AllowConfiguration
                };
      }

      /// <summary>
      /// Populates the source data contract into the target data model.
      /// </summary>
      /// <param name="target">The target model.</param>
      /// <param name="source">The source data contract.</param>
      public static void Populate(this EventElement target, EventElementDataContract source)
      {
         // Integration and Timestamp are not written from the contract.
         if (source == null)
            throw new ArgumentNullException("source");

         target.Id = source.Id;
         target.Description = source.Description;
         target.IsLocationElement = source.IsLocationElement;
         target.TemplateId = source.TemplateId;
         target.AllowConfiguration = source.AllowConfiguration;
         target.Name = source.Name;
         target.ModuleEventElementId = source.ModuleEventElementId;
      }

      /// <summary>
      /// Converts "event element" data contract to the "event element template" data contract.
      /// </summary>
      /// <param name="eventElement">The data contract.</param>
      /// <param name="generateNewId">If <c>true</c> new ID will be generated (required if the template will be used as a new object), if <c>false</c> the "template ID" value from the source will be used (for editing existing relation).</param>
      /// <returns>The data contract model.</returns>
      public static EventElementTemplateDataContract Convert(this EventElementDataContract eventElement, bool generateNewId)
      {
         // The template contract takes the element's descriptive fields; Id is set below.
         if (eventElement == null)
            throw new ArgumentNullException("eventElement");

         var result = new EventElementTemplateDataContract
         {
            Description = eventElement.Description,
            IsLocationElement = eventElement.IsLocationElement,
            AllowConfiguration = eventElement.AllowConfiguration,
            ModuleEventElementId = eventElement.ModuleEventElementId,
            Name = eventElement.Name,
            Timestamp = eventElement.Timestamp
         };

         // Without a template id the non-generating path also falls back to a new Guid, so the
         // result always has an id.
         if (generateNewId)
            result.Id = Guid.NewGuid();
         else result.Id = eventElement.TemplateId ?? Guid.NewGuid();

         return result;
      }
   }
}
