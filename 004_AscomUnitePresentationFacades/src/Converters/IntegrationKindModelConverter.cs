namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// The kind of a loaded integration, which its data contract doesn't carry.
    /// </summary>
    public static class IntegrationKindModelConverter
    {
        /// <summary>
        /// The template's kind (the driver's without a template), and CustomEventAPIIntegration for
        /// a CustomEventAPI template, which the service files under CustomConnect.
        /// </summary>
        public static IntegrationKindModel KindOf(IntegrationDataContract contract)
        {
            var template = contract.Template;
            return template?.IntegrationKindExtended?.Id == KnownIntegrationKinds.CustomEventAPI.Id ? IntegrationKindModel.CustomEventAPIIntegration
                : (IntegrationKindModel)(template?.IntegrationKind ?? contract.Driver?.IntegrationKind ?? IntegrationKindDataContract.None);
        }
    }
}
