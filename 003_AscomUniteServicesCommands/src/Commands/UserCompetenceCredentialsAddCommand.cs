/*
 * Carries a user id, a list of competence credential ids, a dynamic flag and an optional expiry
 * time. The subclasses are only constructors over this base that fix some arguments; Sync also
 * adds a notification flag. Every variant inherits Validate, which always returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UserCompetenceCredentialsAddCommand: Command
    {
        public UserCompetenceCredentialsAddCommand(int userId, bool isDynamic, DateTimeOffset? expirationTime, params int[] competenceCredentialIds)
        {
            this.UserId = userId;
            // ToList copies the params array into a list; calling with no ids gives an empty list,
            // while passing null explicitly for the array throws.
            this.CompetenceCredentialIds = competenceCredentialIds.ToList();
            this.IsDynamic = isDynamic;
            this.ExpirationTime = expirationTime;
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public IEnumerable<int> CompetenceCredentialIds { get; set; }

        [DataMember]
        public bool IsDynamic { get; set; }

        /// <summary>
        /// Should only be used with isDynamic = true. If no time is passed, "dynamic" will never expire unless deleted.
        /// </summary>
        [DataMember]
        public DateTimeOffset? ExpirationTime { get; set; }

        /// <inheritdoc />
        public override bool Validate() => true;
    }

    [DataContract]
    public class UserCompetenceCredentialAddCommand: UserCompetenceCredentialsAddCommand
    {
        /// <summary>
        /// Wraps the single id into the params array of the base constructor, with no expiry by
        /// default.
        /// </summary>
        public UserCompetenceCredentialAddCommand(int userId, int competenceCredentialId, bool isDynamic, DateTimeOffset? expirationTime = null) 
            : base(userId, isDynamic, expirationTime, competenceCredentialId) { }
    }

    [DataContract]
    public class UserCompetenceCredentialsSyncCommand : UserCompetenceCredentialsAddCommand
    {
        /// <summary>
        /// Sync always passes false for isDynamic and null for the expiry, whatever the caller
        /// wants.
        /// </summary>
        public UserCompetenceCredentialsSyncCommand(int userId, bool publishNotifications, params int[] competenceCredentialIds)
            : base(userId, false, null, competenceCredentialIds)
        {
            this.PublishNotifications = publishNotifications;
        }

        [DataMember]
        public bool PublishNotifications { get; set; }
    }

    [DataContract]
    public class UserCompetenceCredentialsDeleteCommand : UserCompetenceCredentialsAddCommand
    {
        /// <summary>
        /// Delete variants always pass a null expiry; the dynamic flag stays the caller's choice.
        /// </summary>
        public UserCompetenceCredentialsDeleteCommand(int userId, bool isDynamic, params int[] competenceCredentialIds)
         : base(userId, isDynamic, null, competenceCredentialIds) { }
    }

    [DataContract]
    public class UserCompetenceCredentialDeleteCommand : UserCompetenceCredentialsDeleteCommand
    {
        /// <summary>
        /// Wraps the single id into the params array of the delete constructor.
        /// </summary>
        public UserCompetenceCredentialDeleteCommand(int userId, int competenceCredentialId, bool isDynamic) 
            : base(userId, isDynamic, competenceCredentialId) { }
    }

    [DataContract]
    public class UserCompetenceCredentialsDeleteAllDynamicCommand : UserCompetenceCredentialsDeleteCommand
    {
        /// <summary>
        /// Passes no ids, so CompetenceCredentialIds is an empty list and IsDynamic is true.
        /// </summary>
        public UserCompetenceCredentialsDeleteAllDynamicCommand(int userId) : base(userId, true) { }
    }
}
