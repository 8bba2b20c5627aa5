/*
 * Entity Framework entity storing one set of password and lockout rules, with an optional link to
 * a Site.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ascom.Unite.UtilityLibrary.EntityFramework;

namespace Ascom.Unite.Services.Data.Models
{
    [Schema("Platform")]
    public class PasswordPolicy : IAuditedEntity
    {
        public int FailedLoginLimit { get; set; }

        /// <summary>
        /// BlockingPeriodTicks is not derived from BlockingPeriod in this class. A 15-minute period
        /// is TimeSpan.FromMinutes(15).Ticks, which is 9,000,000,000 units of 100 nanoseconds.
        /// </summary>
        public long BlockingPeriodTicks { get; set; }

        public TimeSpan BlockingPeriod { get; set; }

        /// <summary>
        /// There is no Key attribute here, so EF's naming convention makes Id the primary key.
        /// </summary>
        public int Id { get; set; }

        public bool LowerCaseCharactersRequired { get; set; }

        public int MinimumTotalLength { get; set; }

        public bool NumericCharactersRequired { get; set; }

        public bool RepeatedCharactersAllowed { get; set; }

        public bool SequentialCharactersAllowed { get; set; }

        public virtual Site Site { get; set; }

        public bool SpecialCharactersRequired { get; set; }

        [Timestamp]
        [ConcurrencyCheck]
        public byte[] Timestamp { get; set; }

        public bool UpperCaseCharactersRequired { get; set; }
    }
}
