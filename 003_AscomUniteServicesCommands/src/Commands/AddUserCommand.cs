/*
 * Carries the fields for a new user and checks them in Validate, which starts a fresh Errors
 * dictionary and returns true only if it stays empty. The checks cover the required names, the
 * pairing of username and password, length caps, a digits-only numerical ID, an email pattern and
 * SIP field lengths. Where two checks could write the same key, either their conditions exclude
 * each other or the second one writes through the indexer, so Dictionary.Add never meets a
 * duplicate key.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Command to create a new user
    /// </summary>
    [DataContract]
    public class AddUserCommand : Command
    {
        /// <summary>
        /// Only the two required names are taken here; every other field starts at its default
        /// (null strings, false flags, no site) until it is set through its property.
        /// </summary>
        public AddUserCommand(string firstName, string lastName)
        {
            Firstname = firstName;
            Lastname = lastName;
        }

        [DataMember]
        [Required()]
        public string Firstname { get; set; }

        [DataMember]
        [Required()]
        public string Lastname { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Initials { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string NumericalUserId { get; set; }

        [DataMember]
        public string Middlename { get; set; }

        [DataMember]
        public string SidAd { get; set; }

        [DataMember]
        public string EmployeeId { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Pin { get; set; }

        /// <summary>
        /// The site which this instance belongs to.
        /// </summary>
        [DataMember]
        public int? SiteId { get; set; }

        [DataMember]
        [DataType(DataType.EmailAddress, ErrorMessage = "Email address is not valid")]
        public string EmailAddress { get; set; }

        [DataMember]
        public string SipId { get; set; }

        [DataMember]
        public string SipPassword { get; set; }

        [DataMember]
        public bool IsHidden { get; set; }

        [DataMember]
        public string OpenIdSubject { get; set; }

        [DataMember]
        public bool IsSyncedFromAup { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (string.IsNullOrWhiteSpace(Firstname))
            {
                Errors.Add(nameof(Firstname), "Cannot be empty");
            }

            if (string.IsNullOrWhiteSpace(Lastname))
            {
                Errors.Add(nameof(Lastname), "Cannot be empty");
            }
            // A username without a password is rejected unless it equals OpenIdSubject: Username
            // "jdoe" with OpenIdSubject "jdoe" and no password passes, while OpenIdSubject "other"
            // fails.
            if (!string.IsNullOrWhiteSpace(Username) && string.IsNullOrWhiteSpace(Password) &&
                (Username != OpenIdSubject))
            {
                // if Username is empty, then Password must of course also be empty
                Errors.Add("Password", "Cannot be empty if username is set");
            }

            if (string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password))
            {
                Errors.Add("Username", "Cannot be empty if password is set");
            }

            // The length caps run only on non-blank values, so a blank name gets just the "Cannot
            // be empty" entry above and never a second one.
            if (!string.IsNullOrWhiteSpace(Firstname) && Firstname.Length > 50)
            {
                Errors.Add("FirstName", "Max length is 50 characters");
            }

            if (!string.IsNullOrWhiteSpace(Lastname) && Lastname.Length > 50)
            {
                Errors.Add("Lastname", "Max length is 50 characters");
            }

            if (!string.IsNullOrWhiteSpace(Username) && Username.Length > 50)
            {
                Errors.Add("Username", "Max length is 50 characters");
            }

            // A value that is too long and not all digits triggers both checks. The length error
            // is added first and then replaced through the indexer, so
            // "12345678901234567890123456x" (27 characters) ends up with only the numerical-value
            // message.
            if (!string.IsNullOrEmpty(NumericalUserId))
            {
                if (NumericalUserId.Length > 25)
                {
                    Errors.Add("NumericalUserId", "Max length is 25 characters");
                }

                if (!NumericalUserId.All(c => char.IsDigit(c)))
                {
                    Errors["NumericalUserId"] = "Numerical user ID must be a numerical value";
                }
            }

            // The pattern is anchored to the whole string and matched case-insensitively, and a
            // blank address is skipped, so EmailAddress is optional. The DataType attribute above
            // plays no part in this check.
            if (!string.IsNullOrWhiteSpace(EmailAddress) &&
                !Regex.IsMatch(EmailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
            {
                Errors.Add("EmailAddress", "Not a valid email address");
            }

            // The SIP fields are tested for null rather than blank, so an all-space value still
            // counts toward the 50-character cap.
            if (SipId != null && SipId.Length > 50)
            {
                Errors.Add("SipId", "Max length is 50 characters");
            }

            if (SipPassword != null && SipPassword.Length > 50)
            {
                Errors.Add("SipPassword", "Max length is 50 characters");
            }

            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
