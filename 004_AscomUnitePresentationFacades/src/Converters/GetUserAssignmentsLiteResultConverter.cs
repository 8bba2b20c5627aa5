/*
 * Builds a user-assignments lite result model from its data contract. AutoMapper maps the
 * assignment sequence, and the version value is copied as is.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System.Collections.Generic;

    using global::AutoMapper;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class GetUserAssignmentsLiteResultConverter
    {
        /// <summary>
        /// This class has no static constructor, so Mapper.Map uses whatever mapping configuration
        /// exists when it runs. A null dataContract throws NullReferenceException on the first
        /// property read.
        /// </summary>
        public static GetUserAssignmentsLiteResultModel Convert(this GetUserAssignmentsLiteResultDataContract dataContract)
        {
            return new GetUserAssignmentsLiteResultModel
            {
                Assignments = Mapper.Map<IEnumerable<UserAssignmentLiteModel>>(dataContract.Assignments),
                UserAssignmentsVersion = dataContract.UserAssignmentsVersion
            };
        }
    }
}
