using System;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Whole years from the birth date to today; the year counts only once the birthday is reached.
        /// </summary>
        public static int AgeInYears(this DateTime birthDate)
        {
            var today = DateTime.Today;
            var age = today.Year - birthDate.Year;
            return birthDate.Date > today.AddYears(-age) ? age - 1 : age;
        }
    }
}
