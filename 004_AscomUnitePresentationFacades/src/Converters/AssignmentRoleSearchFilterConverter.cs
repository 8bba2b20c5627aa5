/*
 * Turns an assignment role search filter model into its service data contract with AutoMapper,
 * after the static constructor has run the mapper initializer.
 */
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    ///
    /// </summary>
    public static class AssignmentRoleSearchFilterConverter
    {
        /// <summary>
        /// Initializes the <see cref="AssignmentRoleSearchFilterConverter"/> class.
        /// </summary>
        static AssignmentRoleSearchFilterConverter()
        {
            // Runs before Convert is first called, so MapperInitializer.Initialize always comes
            // before the first Map call in this class.
            MapperInitializer.Initialize();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static AssignmentRoleSearchFilterDataContract Convert(this AssignmentRoleSearchFilterModel model)
        {
            return AutoMapper.Mapper.Map<AssignmentRoleSearchFilterDataContract>(model);
        }
    }
}
