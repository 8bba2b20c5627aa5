/*
 * Holds the badge commands other than creation: updating a badge, attaching it to or detaching it
 * from a user or an organization, and deleting it. Each Validate builds a fresh Errors dictionary,
 * checks the identifiers it needs and returns true only when nothing was added. Every identifier
 * check here treats a value of zero or below as missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Changes an existing badge. All of its properties carry DataMember and are part of the
    /// data contract.
    /// </summary>
    [DataContract()]
    public class UpdateRtlsBadgeCommand : Command
    {
        [DataMember]
        public int Id { get; set; }
        
        [DataMember]
        public byte[] Timestamp { get; set; }
        
        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public string BadgeId { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }
        
        [DataMember]
        public int SiteId { get; set; }
        public override string ToString() => GetType().Name;
        
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // Id and Timestamp identify the badge being changed; a null Timestamp and a
            // zero-length one are rejected alike. BadgeId follows the same required and
            // 100-character rules as creation. Unlike AddRtlsBadgeCommand, setting both UserId and
            // OrganizationId is not rejected, and SiteId is not checked.
            if(Id <= 0)
            {
                Errors.Add(nameof(Id), "Badge id must be specified");
            }

            if (Timestamp == null || Timestamp.Length == 0)
            {
                Errors.Add(nameof(Timestamp), "Timestamp cannot be null");
            }

            if (string.IsNullOrEmpty(BadgeId))
            {
                Errors.Add(nameof(BadgeId), "Vendors id of batch must be specified.");
            }

            if (BadgeId != null && BadgeId.Length > 100)
            {
                Errors.Add(nameof(BadgeId), "Vendors id of batch must not be longer than 100 characters.");
            }

            return !Errors.Any();
        }

    }

    /// <summary>
    /// Attaches badge Id to user UserId. Both must be positive, so UserId 0 with Id 0 yields two
    /// separate errors under the keys "UserId" and "Id".
    /// </summary>
    [DataContract()]
    public class AddRtlsBadgeToUserCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int Id { get; set; }

        public override string ToString() => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (UserId <= 0)
            {
                Errors.Add("UserId", "User id must be specified");
            }

            if(Id <= 0)
            {
                Errors.Add("Id", "Badge id must be specified");
            }
            return !Errors.Any();
        }
    }

    /// <summary>
    /// Detaches badge Id from user UserId, using the same positivity rule and the same error keys
    /// as attaching.
    /// </summary>
    [DataContract()]
    public class RemoveRtlsBadgeFromUserCommand : Command
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int Id { get; set; }

        public override string ToString() => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if (UserId <= 0)
            {
                Errors.Add("UserId", "User id must be specified");
            }

            if(Id <= 0)
            {
                Errors.Add("Id", "Badge id must be specified");
            }
            return !Errors.Any();
        }
    }

    /// <summary>
    /// Detaches badge Id from an organization. The organization error key comes from nameof, so it
    /// matches the OrganinizationId property name exactly, unlike the "OrganizationId" key used
    /// when attaching.
    /// </summary>
    [DataContract()]
    public class RemoveRtlsBadgeFromOrganizationCommand : Command
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public int OrganinizationId { get; set; }

        public override string ToString() => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if(Id <= 0)
            {
                Errors.Add(nameof(Id), "Badge id must be specified");
            }

            if(OrganinizationId <= 0)
            {
                Errors.Add(nameof(OrganinizationId), "Organization id must be specified");
            }
            return !Errors.Any();
        }
    }

    /// <summary>
    /// Attaches badge Id to an organization. Both values must be positive, and the error keys come
    /// from nameof, so renaming a property also renames its key.
    /// </summary>
    [DataContract()]
    public class AddRtlsBadgeToOrganizationCommand : Command
    {

        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int OrganizationId { get; set; }

        public override string ToString() => GetType().Name;
        
        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if(Id <= 0)
            {
                Errors.Add(nameof(Id), "Badge id must be specified");
            }

            if(OrganizationId <= 0)
            {
                Errors.Add(nameof(OrganizationId), "Organization id must be specified");
            }
            return !Errors.Any();
        }
    }

    /// <summary>
    /// Deletes the badge whose Id is passed to the constructor; an Id of zero or below fails
    /// Validate.
    /// </summary>
    [DataContract()]
    public class DeleteRtlsBadgeCommand : Command
    {
        public DeleteRtlsBadgeCommand(int id)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; set; }
        public override string ToString() => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            if(Id <= 0)
            {
                Errors.Add(nameof(Id), "Badge id must be specified");
            }
            return !Errors.Any();
        }
    }
}
