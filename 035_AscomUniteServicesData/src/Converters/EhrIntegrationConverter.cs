/*
 * Builds the data contract for an EHR integration, including its converted integration and
 * categories.
 */
using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class EhrIntegrationConverter
    {
        public static EhrIntegrationDataContract Convert(this EhrIntegration ehrIntegration)
        {
            if (ehrIntegration == null)
            {
                throw new ArgumentNullException(nameof(ehrIntegration));
            }

            // EhrCategories is a deferred Select, so categories are converted each time the
            // sequence is enumerated. A null collection stays null.
            var newEhrIntegration = new EhrIntegrationDataContract
            {
                Id = ehrIntegration.Id,
                Description = ehrIntegration.Description,
                Integration = ehrIntegration.Integration.Convert(),
                EhrCategories = ehrIntegration.EhrCategories?.Select(category => category.Convert())
            };

            return newEhrIntegration;
        }
    }
}
