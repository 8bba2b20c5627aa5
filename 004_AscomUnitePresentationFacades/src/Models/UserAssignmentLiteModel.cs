/*
 * Carries a compact assignment record that ties together a level, an override flag, a user, a team
 * and team kind, a device address, an optional RTLS badge, an event and event kind, a location, a
 * work shift, an owner and a role. Each setter passes the property to NotificationModel's
 * OnPropertyChanged without checking for an unchanged value. Equals and GetHashCode give value
 * semantics over only a subset of these fields. Two instances that differ only in user, team kind,
 * event kind or owner therefore compare equal and hash alike, which matters when instances are
 * kept in sets or used as dictionary keys.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class UserAssignmentLiteModel : NotificationModel
    {
        private int level;
        private bool isOverride;
        private int userId;
        private int teamId;
        private TeamKind teamKind;
        private int deviceAddressId;
        /// <summary>
        /// Nullable, so having no badge is its own state, which Equals and GetHashCode both keep
        /// apart from every badge number.
        /// </summary>
        private int? rtlsBadgeId;
        private int eventId;
        private Guid eventKind;
        private int locationId;
        private int workShiftId;
        private int ownerId;
        private int assignmentRoleId;

        public int Level
        {
            get { return this.level; }
            set
            {
                this.level = value;
                this.OnPropertyChanged(() => Level);
            }
        }

        public bool IsOverride
        {
            get { return isOverride; }
            set
            {
                this.isOverride = value;
                this.OnPropertyChanged(() => IsOverride);
            }
        }

        public int UserId
        {
            get { return this.userId; }
            set
            {
                this.userId = value;
                this.OnPropertyChanged(() => UserId);
            }
        }

        public int TeamId
        {
            get { return this.teamId; }
            set
            {
                this.teamId = value;
                this.OnPropertyChanged(() => TeamId);
            }
        }

        public TeamKind TeamKind
        {
            get { return this.teamKind; }
            set
            {
                this.teamKind = value;
                this.OnPropertyChanged(() => TeamKind);
            }
        }

        public int DeviceAddressId
        {
            get { return this.deviceAddressId; }
            set
            {
                this.deviceAddressId = value;
                this.OnPropertyChanged(() => DeviceAddressId);
            }
            
        }

        public int? RtlsBadgeId
        {
            get { return this.rtlsBadgeId; }
            set
            {
                this.rtlsBadgeId = value;
                this.OnPropertyChanged(() => RtlsBadgeId);
            }
        }

        public int EventId
        {
            get { return this.eventId; }
            set
            {
                this.eventId = value;
                this.OnPropertyChanged(() => EventId);
            }
        }

        public Guid EventKind
        {
            get { return this.eventKind; }
            set
            {
                this.eventKind = value;
                this.OnPropertyChanged(() => EventKind);
            }
        }

        public int LocationId
        {
            get { return this.locationId; }
            set
            {
                this.locationId = value;
                this.OnPropertyChanged(() => LocationId);
            }
        }

        /// <summary>
        /// WorkShift
        /// </summary>
        public int WorkShiftId
        {
            get { return this.workShiftId; }
            set
            {
                this.workShiftId = value;
                this.OnPropertyChanged(() => WorkShiftId);
            }
        }

        /// <summary>
        /// Owning UserId
        /// </summary>
        public int OwnerId
        {
            get { return this.ownerId; }
            set
            {
                this.ownerId = value;
                // Uses the parameterless OnPropertyChanged overload, unlike the lambda form in
                // every other setter here.
                this.OnPropertyChanged();
            }
        }

        public int AssignmentRoleId
        {
            get { return this.assignmentRoleId; }
            set
            {
                this.assignmentRoleId = value;
                this.OnPropertyChanged(() => AssignmentRoleId);
            }
        }

        public override string ToString()
        {
            // Prints userId and ownerId, which Equals ignores, and leaves out the override flag,
            // device address, badge and role. Equal instances can therefore print differently, and
            // unequal ones can print the same.
            return $"Level: {this.level}, Event: {this.eventId}, UserId: {this.userId}, Team: {this.teamId}, Location: {this.locationId}, WorkShiftId: {this.WorkShiftId}, OwnerId:{this.ownerId}";
        }

        public override int GetHashCode()
        {
            // Seeds the hash from level, scaled by 27 when isOverride is set, so the flag affects
            // the hash without its own term. For level 2 the seed is 54 with the flag and 2
            // without it.
            var hc = this.isOverride ? 27 * this.level : this.level;

            // Each step computes hc = hc * (27 * field + hc), folding in the field together with
            // the running value. With seed 54 and deviceAddressId 1 this gives 54 * (27 + 54) =
            // 4374. Products soon exceed the int range and, outside a checked context, wrap
            // around.
            hc *= 27 * this.deviceAddressId + hc;
            hc *= 27 * this.eventId + hc;
            hc *= 27 * this.locationId + hc;
            hc *= 27 * this.workShiftId + hc;
            hc *= 27 * this.teamId + hc;
            hc *= 27 * this.AssignmentRoleId + hc;
            // A null badge multiplies by 1 and leaves the hash unchanged, consistent with Equals
            // treating two null badges as equal.
            hc *= this.rtlsBadgeId.HasValue ? 27 * this.rtlsBadgeId.Value + hc : 1;
            return hc;
        }

        public override bool Equals(object obj)
        {
            // The type pattern fails for null or any unrelated type and falls through to false. A
            // derived instance still matches.
            if (obj is UserAssignmentLiteModel assignment)
            {
                // Compares exactly the nine fields that GetHashCode mixes, so equal instances
                // always get equal hash codes. The lifted == on rtlsBadgeId is true for two nulls
                // and false for null against a value.
                return this.isOverride == assignment.isOverride && this.deviceAddressId == assignment.deviceAddressId &&
                       this.eventId == assignment.eventId && this.locationId == assignment.locationId &&
                       this.workShiftId == assignment.workShiftId && this.teamId == assignment.teamId &&
                       this.level == assignment.level && this.rtlsBadgeId == assignment.rtlsBadgeId &&
                       this.assignmentRoleId == assignment.assignmentRoleId;
            }
            return false;
        }
    }
}
