/*
 * Describes an alert to send, with its recipients, text, display options and timing, and validates
 * them before sending. Recipients are given as user ids, group ids, call ids or a single team id,
 * and Validate enforces which of these may be combined. Validate first runs common checks on text
 * size and retain time, then the recipient rules, and then the timing limits, but those only for
 * user, group or call recipients. Messages are collected in Errors, keyed by field name.
 * SerializeRecipients and DeserializeRecipientIds turn the ids into one prefixed, comma-separated
 * string and back again, and subclasses reuse ValidateCommon and ValidateUafParameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SendAlertCommand : Command
    {
        /// <summary>
        /// Starts as an empty list, so the Any() calls in validation work on a freshly constructed
        /// instance.
        /// </summary>
        [DataMember]
        public ICollection<int> UserRecipientIds { get; set; } = new List<int>();

        [DataMember]
        public ICollection<int> GroupRecipientIds { get; set; } = new List<int>();

        [DataMember]
        public ICollection<string> CallIds { get; set; } = new List<string>();

        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        /// <summary>
        /// Marked Required for DataAnnotations validation, but Validate in this class does not
        /// check it.
        /// </summary>
        [DataMember]
        [Required]
        public string Application { get; set; }

        [DataMember]
        public AlertCategoryEnum? Category { get; set; }

        [DataMember]
        public AlertColorEnum? Color { get; set; }

        [DataMember]
        public AlertPriorityEnum? Priority { get; set; }

        [DataMember]
        public AlertIndicationEnum? Indication { get; set; }

        /// <summary>
        /// Allowed range is 0 to 999 when user, group or call recipients are present. A value of 0
        /// makes validation reset RepetitionsIntervalTime to 0.
        /// </summary>
        [DataMember]
        public int RepetitionsMaxNumber { get; set; }

        [DataMember]
        public int RepetitionsIntervalTime { get; set; }

        [DataMember]
        public AlertResponseOptionEnum? ResponseOption { get; set; }

        /// <summary>
        /// Accepted range is 0 to 999999, and it is checked only alongside user, group or call
        /// recipients.
        /// </summary>
        [DataMember]
        public int TimeToLive { get; set; }

        /// <summary>
        /// Only negative values are rejected, and this check applies to every kind of recipient.
        /// </summary>
        [DataMember]
        public int RetainTime { get; set; }

        [DataMember]
        public int? TeamRecipientId { get; set; }

        [DataMember]
        public bool UseExtendedRedirectionReporting { get; set; }

        [DataMember]
        public bool TestMode { get; set; }

        [DataMember]
        public int? LocationId { get; set; }

        [DataMember]
        public string LocationFreeText { get; set; }

        [DataMember]
        public string TemplateName { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public int? CreatedByUserId { get; set; }

        /// <summary>
        /// When true, Subject and Body may both be empty, but the byte-size limits still apply.
        /// </summary>
        [DataMember]
        public bool AllowEmptySubjectAndBody { get; set; }

        [DataMember]
        public MultiDeviceMode MultiDeviceMode { get; set; }

        /// <summary>
        /// Uses this command's own user, group and team ids.
        /// </summary>
        public string SerializeRecipients()
        {
            return SerializeRecipients(UserRecipientIds, GroupRecipientIds, TeamRecipientId);
        }

        /// <summary>
        /// Each user id becomes uid:&lt;id&gt;, each group id becomes gid:&lt;id&gt; and the team
        /// id becomes tid:&lt;id&gt;, and each list is joined by the collection-to-string
        /// extension. A comma follows the user part whenever it is non-empty, and another comma
        /// goes before the team part whenever the text built so far is non-empty. Calling Select on
        /// a null collection throws, so both collections must be non-null.
        /// </summary>
        public static string SerializeRecipients(ICollection<int> userRecipientIds,
                                                 ICollection<int> groupRecipientIds,
                                                 int? teamRecipientId)
        {
            var serializedUserRecipients = userRecipientIds.Select(id => $"uid:{id}").ToString(str => str);
            var serializedGroupRecipients = groupRecipientIds.Select(id => $"gid:{id}").ToString(str => str);
            var serializedTeamRecipient = teamRecipientId.HasValue ? $"tid:{teamRecipientId}" : string.Empty;

            // Turns a null user part into empty text so its Length can be read below.
            if (serializedUserRecipients == null)
                serializedUserRecipients = string.Empty;

            var recipientsString = serializedUserRecipients +
                                   (serializedUserRecipients.Length > 0 ? "," : string.Empty) +
                                   serializedGroupRecipients;

            recipientsString += (recipientsString.Length > 0 ? "," : string.Empty) + serializedTeamRecipient;
            return recipientsString;
        }

        /// <summary>
        /// Keeps only the parts whose trimmed text starts with the prefix, then parses everything
        /// after the first colon as an int. For example, "uid:4,gid:7,gid:9" with "gid:" gives [7,
        /// 9]. Empty parts are skipped, and a non-numeric value makes int.Parse throw. ToList
        /// parses everything at once, at call time.
        /// </summary>
        public IEnumerable<int> DeserializeRecipientIds(string recipientsAsString, string prefixEndingWithColon)
        {
            return recipientsAsString
                   .Split(',')
                   .Where(part => part.Trim().StartsWith(prefixEndingWithColon))
                   .Select(part => part.Substring(part.IndexOf(':') + 1))
                   .Select(int.Parse)
                   .ToList();
        }

        /// <summary>
        /// ValidateCommon must run first because it creates Errors when it is null, and the
        /// recipient checks then add to that dictionary.
        /// </summary>
        public override bool Validate()
        {
            ValidateCommon();

            ValidateAlertSpecific();

            return !Errors.Any();
        }

        /// <summary>
        /// Keeps any existing Errors instead of replacing them. The limits are in UTF-8 bytes, not
        /// characters: a 400-character subject made of three-byte characters is 1200 bytes and
        /// fails.
        /// </summary>
        protected void ValidateCommon()
        {
            if (Errors == null)
                Errors = new Dictionary<string, string>();

            if (Subject.Utf8Length() > 1000)
                Errors.Add(nameof(Subject), "Subject cannot be longer than 1000 bytes when stored as UTF-8.");

            if (Body.Utf8Length() > 5000)
                Errors.Add(nameof(Body), "Body cannot be longer than 5000 bytes when stored as UTF-8.");

            if (RetainTime < 0)
                Errors.Add(nameof(RetainTime), $"Retain time cannot be negative value: {RetainTime}");
        }

        /// <summary>
        /// Enforces the recipient rules: there must be at least one of users, groups, call ids or a
        /// team, call ids must stand alone, and a team is allowed only without users or groups.
        /// Each rule uses a distinct key, so several can be reported together.
        /// </summary>
        private void ValidateAlertSpecific()
        {
            if (!AllowEmptySubjectAndBody && string.IsNullOrEmpty(Subject) && string.IsNullOrEmpty(Body))
                Errors.Add(nameof(Subject), $"{nameof(Subject)} cannot be empty if {nameof(Body)} is empty.");

            // A team id on its own counts as a recipient, so a team-only alert passes this check.
            if (!UserRecipientIds.Any() && !GroupRecipientIds.Any() && !CallIds.Any())
            {
                if (!TeamRecipientId.HasValue)
                    Errors.Add($"{nameof(UserRecipientIds)}, {nameof(GroupRecipientIds)}, " +
                               $"{nameof(CallIds)}, {nameof(TeamRecipientId)}", "No recipients found");
            }

            if (CallIds.Any())
            {
                if (UserRecipientIds.Any() || GroupRecipientIds.Any() || TeamRecipientId != null)
                    Errors.Add($"{nameof(CallIds)}, {nameof(UserRecipientIds)}, " +
                               $"{nameof(GroupRecipientIds)}, {nameof(TeamRecipientId)}",
                               "Cannot have both callids and user/group/team ids at the same time.");
            }

            if (UserRecipientIds.Any() || GroupRecipientIds.Any())
            {
                if (TeamRecipientId != null)
                    Errors.Add($"{nameof(UserRecipientIds)}, {nameof(GroupRecipientIds)}, " +
                               $"{nameof(TeamRecipientId)}",
                               "Cannot have team id set when user/group ids are set.");
            }

            // Team-only alerts skip the timing checks.
            if (UserRecipientIds.Any() || GroupRecipientIds.Any() || CallIds.Any())
                ValidateUafParameters();
        }

        /// <summary>
        /// Validation can change the command, because the interval may be reset. For example,
        /// RepetitionsMaxNumber 3 with an interval of 0 fails, while RepetitionsMaxNumber 0 with an
        /// interval of 50 passes and the interval becomes 0. A negative repetition count fails its
        /// range check, and neither interval branch runs.
        /// </summary>
        protected void ValidateUafParameters()
        {
            if (TimeToLive < 0 || TimeToLive > 999999)
                Errors.Add(nameof(TimeToLive), $"Time to live must be between 1-999999: {TimeToLive}");

            if (RepetitionsMaxNumber < 0 || RepetitionsMaxNumber > 999)
                Errors.Add(nameof(RepetitionsMaxNumber), $"Repetitions must be between 0-999: {RepetitionsMaxNumber}");

            if (RepetitionsMaxNumber > 0)
            {
                if (RepetitionsIntervalTime < 1 || RepetitionsIntervalTime > 999)
                    Errors.Add(nameof(RepetitionsIntervalTime),
                              $"Interval time must be between 1-999: {RepetitionsIntervalTime}");
            }

            if (RepetitionsMaxNumber == 0)
            {
                // Since no repetition is wanted, we accept any value for interval time
                RepetitionsIntervalTime = 0;
            }
        }

        /// <summary>
        /// Picks one of three forms: users and groups when either rendered list is non-empty,
        /// otherwise the team id when it is set, otherwise a no-recipients line. Call ids never
        /// appear.
        /// </summary>
        public override string ToString()
        {
            var usersInString = UserRecipientIds.ToString(id => id.ToString());
            var groupsInString = GroupRecipientIds.ToString(id => id.ToString());

            if (!string.IsNullOrEmpty(usersInString) || !string.IsNullOrEmpty(groupsInString))
                return $"SendAlertCommand to users: {usersInString}, groups: {groupsInString} subj: {Subject} body: {Body}";

            if (TeamRecipientId.HasValue)
                return $"{nameof(SendAlertCommand)} to team: {TeamRecipientId} subj: {Subject} body: {Body}";

            return $"SendAlertCommand with no recipients, subj: {Subject} body: {Body}";
        }
    }
}
