using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using AutoMapper;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// This class has no static initialiser either, so the maps must already be registered when it
    /// is used.
    /// </summary>
    public static class EhrIntegrationConverter
    {
        /// <summary>
        /// Converts the EhrIntegrationDataContract to the EhrIntegrationModel
        /// </summary>
        /// <param name="model">The data contract.</param>
        /// <returns>The converted model.</returns>
        public static EhrIntegrationModel Convert(this EhrIntegrationDataContract model)
        {
            // Mapping into a new instance means the result is never null, even when the contract
            // is null.
            return Mapper.Map<EhrIntegrationDataContract, EhrIntegrationModel>(model, new EhrIntegrationModel());
        }
    }
}
