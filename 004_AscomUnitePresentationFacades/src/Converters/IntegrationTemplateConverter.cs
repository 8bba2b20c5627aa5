/*
 * Converts integration templates between contract and model. The contract-to-model direction
 * starts with AutoMapper, then sets the extended kind id from a nested object and replaces four
 * child collections with lists built by each element's own Convert extension. The
 * model-to-contract direction uses AutoMapper alone.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System.Linq;

    using global::AutoMapper;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class IntegrationTemplateConverter
    {
        static IntegrationTemplateConverter()
        {
            MapperInitializer.Initialize();
        }

        public static IntegrationTemplateModel Convert(this IntegrationTemplateDataContract dataContract)
        {
            // Mapper.Map produces the base model. The steps below overwrite parts of it, so they
            // must come after this call.
            var integrationTemplateModel = Mapper.Map<IntegrationTemplateModel>(dataContract);
            // Set to null when IntegrationKindExtended is null, otherwise to that object's Id.
            integrationTemplateModel.IntegrationKindExtendedId = dataContract.IntegrationKindExtended?.Id;
            // Each of the four collections is replaced only when its source is non-null; otherwise
            // the value Mapper gave the model stays. ToList builds each list now instead of
            // keeping a deferred query over the contract.
            if (dataContract.EventElements != null)
            {
                integrationTemplateModel.EventElements = dataContract.EventElements.Select(item => item.Convert()).ToList();
            }

            if (dataContract.EventTemplates != null)
            {
                integrationTemplateModel.EventTemplates = dataContract.EventTemplates.Select(item => item.Convert()).ToList();
            }

            if (dataContract.StaticEventElementValues != null)
            {
                integrationTemplateModel.StaticEventElementValues = dataContract.StaticEventElementValues.Select(item => item.Convert()).ToList();
            }

            if (dataContract.LocationKinds != null)
            {
                integrationTemplateModel.LocationKinds = dataContract.LocationKinds.Select(item => item.Convert()).ToList();
            }

            return integrationTemplateModel;
        }

        /// <summary>
        /// Nothing is post-processed here, so the collections and the kind reference follow
        /// whatever the mapping configuration does.
        /// </summary>
        public static IntegrationTemplateDataContract Convert(this IntegrationTemplateModel model)
        {
            return Mapper.Map<IntegrationTemplateDataContract>(model);
        }
    }
}
