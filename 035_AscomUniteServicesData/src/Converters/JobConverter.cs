/*
 * Converts a scheduled job to its data contract. It also copies a contract's time fields (Seconds
 * through Year), type, group, metadata, description and scheduler flag onto an existing job.
 * Populate writes neither Id nor Timestamp, so the job's identity stays the same.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class JobConverter
    {
        public static JobDataContract Convert(this Job item)
        {
            // Every field is copied unchanged. The seven time fields pass through as stored, with
            // no parsing or validation here.
            return new JobDataContract
            {
                Id = item.Id,
                Timestamp = item.Timestamp,
                Seconds = item.Seconds,
                Minutes = item.Minutes,
                Hours = item.Hours,
                DayOfMonth = item.DayOfMonth,
                Month = item.Month,
                DayOfWeek = item.DayOfWeek,
                Year = item.Year,
                Type = item.Type,
                Group = item.Group,
                MetaData = item.MetaData,
                Description = item.Description,
                ManagedByScheduler = item.ManagedByScheduler
            };
        }

        public static void Populate(this Job target, JobDataContract source)
        {
            target.Seconds = source.Seconds;
            target.Minutes = source.Minutes;
            target.Hours = source.Hours;
            target.DayOfMonth = source.DayOfMonth;
            target.Month = source.Month;
            target.DayOfWeek = source.DayOfWeek;
            target.Year = source.Year;
            target.Type = source.Type;
            target.Group = source.Group;
            target.MetaData = source.MetaData;
            target.ManagedByScheduler = source.ManagedByScheduler;
            target.Description = source.Description;
        }
    }
}
