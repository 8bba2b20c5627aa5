/*
 * Maps PasswordPolicy entities to and from their data contract. Convert copies identity,
 * timestamp, the converted Site and all the character and lockout rules. Populate copies back only
 * the rule fields, leaving Id, Timestamp and Site on the target unchanged, so this path cannot
 * move a policy to another site or alter its identity.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    /// <summary>
    /// PasswordPolicy converter class.
    /// </summary>
    internal static class PasswordPolicyConverter
    {
        /// <summary>
        /// Reads passwordPolicy without a null check, so the caller must pass a loaded entity.
        /// </summary>
        public static PasswordPolicyDataContract Convert(this PasswordPolicy passwordPolicy)
        {
            return new PasswordPolicyDataContract
            {
                Id = passwordPolicy.Id,
                Timestamp = passwordPolicy.Timestamp,
                Site = passwordPolicy.Site.Convert(),
                MinimumTotalLength = passwordPolicy.MinimumTotalLength,
                LowerCaseCharactersRequired = passwordPolicy.LowerCaseCharactersRequired,
                UpperCaseCharactersRequired = passwordPolicy.UpperCaseCharactersRequired,
                NumericCharactersRequired = passwordPolicy.NumericCharactersRequired,
                SpecialCharactersRequired = passwordPolicy.SpecialCharactersRequired,
                RepeatedCharactersAllowed = passwordPolicy.RepeatedCharactersAllowed,
                SequentialCharactersAllowed = passwordPolicy.SequentialCharactersAllowed,
                FailedLoginLimit = passwordPolicy.FailedLoginLimit,
                BlockingPeriod = passwordPolicy.BlockingPeriod
            };
        }

        /// <summary>
        /// Values are copied as given, with no range check on lengths, limits or the blocking
        /// period here, so any validation has to happen before this call.
        /// </summary>
        public static void Populate(this PasswordPolicy target, PasswordPolicyDataContract source)
        {
            target.MinimumTotalLength = source.MinimumTotalLength;
            target.LowerCaseCharactersRequired = source.LowerCaseCharactersRequired;
            target.UpperCaseCharactersRequired = source.UpperCaseCharactersRequired;
            target.NumericCharactersRequired = source.NumericCharactersRequired;
            target.SpecialCharactersRequired = source.SpecialCharactersRequired;
            target.RepeatedCharactersAllowed = source.RepeatedCharactersAllowed;
            target.SequentialCharactersAllowed = source.SequentialCharactersAllowed;
            target.FailedLoginLimit = source.FailedLoginLimit;
            target.BlockingPeriod = source.BlockingPeriod;
        }
    }
}
