/*
 * Builds work shift assignment contracts in several sizes. Convert produces the full shape,
 * converting each linked entity in turn. The two ConvertToSmall overloads, one starting from the
 * model and one narrowing an already built full contract, both replace the work shift with its id.
 * ConvertToLite keeps mostly ids, plus user ids derived for hidden users and for messaging. A
 * missing link becomes null where the member holds an object, and 0 or null where it holds an id.
 */
#region using

using System;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;

#endregion

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class WorkShiftAssignmentConverter
    {
        public static WorkShiftAssignmentDataContract Convert(this WorkShiftAssignment workShiftAssignment)
        {
            if (workShiftAssignment == null) {
                throw new ArgumentNullException(nameof(workShiftAssignment));
            }

            // Each link is optional: a null User, Team, DeviceAddress, WorkShift or RtlsBadge
            // gives null in the contract rather than an exception.
            var workShiftAssignmentDataContract = new WorkShiftAssignmentDataContract {
                Id = workShiftAssignment.Id,
                Timestamp = workShiftAssignment.Timestamp,
                User = workShiftAssignment.User?.Convert(),
                Team = workShiftAssignment.Team?.Convert(),
                DeviceAddress = workShiftAssignment.DeviceAddress?.Convert(),
                WorkShift = workShiftAssignment.WorkShift?.Convert(),
                OwnerId = workShiftAssignment.OwnerId,
                RtlsBadge = workShiftAssignment.RtlsBadge?.Convert()
            };

            return workShiftAssignmentDataContract;
        }

        public static WorkShiftAssignmentSmallDataContract ConvertToSmall(this WorkShiftAssignment workShiftAssignment)
        {
            if (workShiftAssignment == null) {
                throw new ArgumentNullException(nameof(workShiftAssignment));
            }

            // Unlike Convert, this converts the user without its image and reduces the work shift
            // to its id, which is 0 when there is none. TeamRoleCombinations has no null guard, so
            // that collection must be non-null, and each combination needs a WorkShift for the
            // Convert overload below.
            var workShiftAssignmentSmallDataContract = new WorkShiftAssignmentSmallDataContract {
                Id = workShiftAssignment.Id,
                Timestamp = workShiftAssignment.Timestamp,
                User = workShiftAssignment.User?.ConvertWithoutImage(),
                Team = workShiftAssignment.Team?.Convert(),
                DeviceAddress = workShiftAssignment.DeviceAddress?.Convert(),
                WorkShiftId = workShiftAssignment.WorkShift?.Id ?? 0,
                OwnerId = workShiftAssignment.OwnerId,
                TeamRoleCombinations = workShiftAssignment.TeamRoleCombinations.Select(item => Convert(item)).ToList(),
                RtlsBadge = workShiftAssignment.RtlsBadge?.Convert()
            };


            return workShiftAssignmentSmallDataContract;
        }

        public static WorkShiftAssignmentSmallDataContract ConvertToSmall(
            this WorkShiftAssignmentDataContract workShiftAssignmentDataContract)
        {
            if (workShiftAssignmentDataContract == null) {
                throw new ArgumentNullException(nameof(workShiftAssignmentDataContract));
            }

            // Members are taken as they already stand in the full contract, so User keeps any
            // image it has there; TeamRoleCombinations is not assigned in this overload.
            var workShiftAssignmentSmallDataContract = new WorkShiftAssignmentSmallDataContract {
                Id = workShiftAssignmentDataContract.Id,
                Timestamp = workShiftAssignmentDataContract.Timestamp,
                User = workShiftAssignmentDataContract.User,
                Team = workShiftAssignmentDataContract.Team,
                DeviceAddress = workShiftAssignmentDataContract.DeviceAddress,
                WorkShiftId = workShiftAssignmentDataContract.WorkShift?.Id ?? 0,
                OwnerId = workShiftAssignmentDataContract.OwnerId,
                RtlsBadge = workShiftAssignmentDataContract.RtlsBadge
            };

            return workShiftAssignmentSmallDataContract;
        }

        public static WorkShiftAssignmentLiteDataContract ConvertToLite(
            this WorkShiftAssignment workShiftAssignment)
        {
            // For a hidden user, the real user is whoever currently uses the assignment's device
            // address. For example, a hidden User with a DeviceAddress whose CurrentUser has Id 42
            // yields 42, while a missing DeviceAddress or CurrentUser yields null. A visible user
            // yields User.Id.
            int? GetRealUserId(WorkShiftAssignment wsa)
            {
                if (wsa.User.IsHidden) {
                    return wsa.DeviceAddress?.CurrentUser?.Id;
                }
                return wsa.User.Id;
            }
  
            // The device address's user takes precedence over the assignment's own user, so when a
            // device address is present its User must be non-null.
            int GetMessagingUserId(WorkShiftAssignment wsa)
            {
                if (wsa.DeviceAddress != null) {
                    return wsa.DeviceAddress.User.Id;
                }
                return wsa.User.Id;
            }
  
            // The local functions above run only after this check, so they can assume a non-null
            // assignment.
            if (workShiftAssignment == null) {
                throw new ArgumentNullException(nameof(workShiftAssignment));
            }

            // User is read without a null check, so unlike the other converters this one requires
            // it. DeviceShareKind is null without a device address and otherwise requires
            // DeviceTypeWithCategory to be set. When there is no work shift,
            // UserAssignmentsVersion falls back to Guid.Empty and WorkShiftId falls back to 0.
            var workShiftAssignmentLiteDataContract = new WorkShiftAssignmentLiteDataContract {
                Id = workShiftAssignment.Id,
                Timestamp = workShiftAssignment.Timestamp,
                UserId = workShiftAssignment.User.Id,
                UserIsHidden = workShiftAssignment.User.IsHidden,
                RealUserId = GetRealUserId(workShiftAssignment),
                MessagingUserId = GetMessagingUserId(workShiftAssignment),
                TeamId = workShiftAssignment.Team?.Id ?? 0,
                DeviceAddressId = workShiftAssignment.DeviceAddress?.Id ?? 0,
                DeviceShareKind = (DeviceShareKindDataContract?)workShiftAssignment.DeviceAddress?.DeviceTypeWithCategory.ShareKind,
                WorkShiftId = workShiftAssignment.WorkShift?.Id ?? 0,
                OwnerId = workShiftAssignment.OwnerId,
                TeamRoleCombinations = workShiftAssignment.TeamRoleCombinations.Select(item => Convert(item)).ToList(),
                RtlsBadgeId = workShiftAssignment.RtlsBadge?.Id,
                UserAssignmentsVersion = workShiftAssignment.WorkShift?.UserAssignmentsVersion ?? Guid.Empty
            };

            return workShiftAssignmentLiteDataContract;
        }
    
        /// <summary>
        /// Copies the foreign key ids directly and reads the version from the linked WorkShift, so
        /// both source and its WorkShift must be non-null.
        /// </summary>
        public static WorkShiftAssignmentTeamRoleCombinationDataContract Convert(this WorkShiftAssignmentTeamRoleCombination source)
        {
            return new WorkShiftAssignmentTeamRoleCombinationDataContract()
            {
                Id = source.Id,
                TeamId = source.Team_Id,
                RoleId = source.Role_Id,
                UserAssignmentsVersion = source.WorkShift.UserAssignmentsVersion
            };
        }
    }
}
