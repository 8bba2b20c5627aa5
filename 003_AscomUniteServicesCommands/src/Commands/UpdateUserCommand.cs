/*
 * Carries the edited fields of an existing user. Validate applies the same name, length,
 * numerical-ID, email and SIP rules as user creation, plus a CallId check, starting from a fresh
 * Errors dictionary and returning true only when it stays empty. Unlike creation, there is no
 * password field and no username/password pairing, and Id and Timestamp are carried without
 * checks.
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
    /// Command for editing an existing user.
    /// </summary>
    [DataContract]
    public class UpdateUserCommand : Command
    {
        /// <summary>
        /// Gets and sets the identifier of the user to be updated.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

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

        /// <summary>
        /// Gets or sets the call identifier.
        /// </summary>
        [DataMember]
        public string CallId { get; set; }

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
        public string Pin { get; set; }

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

            // The length caps skip blank values, so a blank first name gets only the "Cannot be
            // empty" entry. A 51-character first name is recorded under the key "FirstName", which
            // a case-sensitive lookup for "Firstname" will not find.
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

            // A value that fails both checks keeps only the numerical-value message, because the
            // indexer overwrites the length entry instead of throwing on the duplicate key. "12a"
            // (3 characters) also gets just that message.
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

            if (!string.IsNullOrWhiteSpace(EmailAddress) &&
                !Regex.IsMatch(EmailAddress, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
            {
                Errors.Add("EmailAddress", "Not a valid email address");
            }

            // The SIP lengths are tested whenever the value is not null, so whitespace-only values
            // count toward the 50-character cap.
            if (SipId != null && SipId.Length > 50)
            {
                Errors.Add("SipId", "Max length is 50 characters");
            }

            if (SipPassword != null && SipPassword.Length > 50)
            {
                Errors.Add("SipPassword", "Max length is 50 characters");
            }
            // CallId is optional. When it is given, the length error is added first and the
            // IsValidUniteCallId result can then overwrite it through the indexer, so a value that
            // fails both checks ends with "Invalid call ID".
            if (!string.IsNullOrEmpty(CallId))
            {
                if (CallId.Length > 100)
                {
                    Errors.Add(nameof(CallId), "Max length is 100 characters");
                }

                if (!CallId.IsValidUniteCallId())
                {
                    Errors[nameof(CallId)] = "Invalid call ID";
                }
            }
            
            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
