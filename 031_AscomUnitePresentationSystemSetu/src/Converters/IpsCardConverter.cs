namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts an image presentation server into its infrastructure card.
    /// </summary>
    public static class IpsCardConverter
    {
        public static IpsCardModel ConvertToCard(ImagePresentationServerModel model)
        {
            return UiMapper.Map<ImagePresentationServerModel, IpsCardModel>(model);
        }
    }
}
