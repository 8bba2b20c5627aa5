namespace Ascom.Unite.Presentation.SystemSetup.Converters
{
    using Ascom.Unite.Presentation.SystemSetup.Models;

    /// <summary>
    /// Converts an event manager of the facade into its infrastructure card.
    /// </summary>
    public static class CardiomaxCardConverter
    {
        public static CardiomaxCardModel Convert(Facades.Models.CardiomaxCardModel model)
        {
            return UiMapper.Map<Facades.Models.CardiomaxCardModel, CardiomaxCardModel>(model);
        }
    }
}
