/*
 * Converts password policies between service contract and presentation model in both directions
 * through AutoMapper, with no adjustments of its own.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class PasswordPolicyConverter
    {
        /// <summary>
        /// Initializes the <see cref="PasswordPolicyConverter"/> class.
        /// </summary>
        static PasswordPolicyConverter()
        {
            // Makes sure Initialize has run before either Convert first uses the static Mapper.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="dataContract"></param>
        /// <returns></returns>
        public static PasswordPolicyModel Convert(this PasswordPolicyDataContract dataContract)
        {
            return AutoMapper.Mapper.Map<PasswordPolicyModel>(dataContract);
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static PasswordPolicyDataContract Convert(this PasswordPolicyModel model)
        {
            // Whatever the model holds is mapped as configured; nothing is validated here.
            return AutoMapper.Mapper.Map<PasswordPolicyDataContract>(model);
        }
    }
}
