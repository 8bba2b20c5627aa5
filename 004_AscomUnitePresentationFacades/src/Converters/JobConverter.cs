/*
 * Converts a job data contract to its presentation model by copying each field by hand, without
 * AutoMapper.
 */
namespace Ascom.Unite.Presentation.Facades.Converters
{
    using System;

    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Services.DataContracts;

    public static class JobConverter
    {
        public static JobModel Convert(this JobDataContract dataContract)
        {
            // A null contract is rejected with ArgumentNullException, unlike the location
            // converters, which return null.
            if (dataContract == null)
            {
                throw new ArgumentNullException(nameof(dataContract));
            }

            // A field-for-field copy with identical names. A field added to both types has to be
            // added here too, or the model keeps its default.
            return new JobModel
                {
                    Id = dataContract.Id,
                    Timestamp = dataContract.Timestamp,
                    Seconds = dataContract.Seconds,
                    Minutes = dataContract.Minutes,
                    Hours = dataContract.Hours,
                    DayOfMonth = dataContract.DayOfMonth,
                    Month = dataContract.Month,
                    DayOfWeek = dataContract.DayOfWeek,
                    Year = dataContract.Year,
                    Type = dataContract.Type,
                    Group = dataContract.Group,
                    MetaData = dataContract.MetaData,
                    Description = dataContract.Description
                };
        }
    }
}
