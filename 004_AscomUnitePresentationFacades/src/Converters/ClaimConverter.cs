namespace Ascom.Unite.Presentation.Facades.Converters
{
    using Ascom.Unite.Services.DataContracts;
    using Ascom.Unite.Presentation.Facades.Models;
    using AutoMapper;

    /// <summary>
    /// Provides conversion between the View <see cref="ClaimDataContract"/> <paramref name="dataContract"/> and the View <see cref="ClaimModel" />.
    /// </summary>
    public static class ClaimConverter
    {
        /// <summary>
        /// The static constructor runs MapperInitializer before the first Convert call, so the
        /// AutoMapper maps exist before this class maps anything.
        /// </summary>
        static ClaimConverter()
        {
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// A null data contract is passed straight to AutoMapper, and whatever it returns for null
        /// is returned here.
        /// </summary>
        public static ClaimModel Convert(this ClaimDataContract dataContract)
        {
            return Mapper.Map<ClaimModel>(dataContract);  
        }
    }
}
