/*
 * Converts user assignments and work-shift assignments between in-memory data contracts and
 * protobuf-net byte arrays that are stored as blobs. There are two formats. A UserAssignmentBlob
 * holds one flat item list, and the location and optional work shift are supplied by the caller
 * when it is read back. An ActivatedAssignmentsBlob holds base, dynamic, static and pushed sets,
 * with user assignments grouped per location. A separate path fills user assignments with
 * hidden-user, real-user, messaging-user and share-kind data, taken from work-shift assignments
 * and from the current users of devices found in the given Context.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.Extensions;
using ProtoBuf;

namespace Ascom.Unite.Services.Data.Repositories
{
    /// <summary>
    /// Holds no state: every method works only on its arguments, plus the Context for the
    /// enrichment path.
    /// </summary>
    public static class ProtobufSerializationHelper
    {
        // Used to write values into the Event UserAssignmentBlobs as well as the organizational unit UserAssignmentBlobs.
        public static byte[] SerializeUserAssignments(IEnumerable<UserAssignmentLiteDataContract> userAssignments)
        {
            // Ids that are zero or negative are written as 0, and an empty Guid is replaced by a
            // new one. So serializing the same assignments twice can give different bytes when
            // their Ids are empty.
            var serializableObject = userAssignments.ConvertToUserAssignmentBlobItems();

            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                // The list is wrapped in UserAssignmentBlob because DeserializeUserAssignments
                // reads back exactly that type.
                var userAssignmentBlob = new UserAssignmentBlob
                {
                    Items = serializableObject,
                };

                Serializer.Serialize(stream, userAssignmentBlob);
                // ToArray copies the whole written content, whatever the stream position is.
                bytes = stream.ToArray();
            }

            return bytes;
        }

        // Used to read event.UserAssignmentsBlob and organizationalUnit.UserAssignmentsBlob.
        // (Activated) UserAssignmentsBlob needs Serialize/DeserializeActivatedAssignments and is not compatible with these methods.
        public static IEnumerable<UserAssignmentLiteDataContract> DeserializeUserAssignments(this byte[] bytes, int locationId, int? workShiftId)
        {
            UserAssignmentBlob serializableObject;

            using (var stream = new MemoryStream(bytes))
            {
                // Blob items carry no LocationId, which is why the caller must supply the
                // location.
                serializableObject = Serializer.Deserialize<UserAssignmentBlob>(stream);
            }

            // A null Items list gives an empty sequence. The result is a lazy Select, so each
            // enumeration builds new contract objects, and changes made during one pass are not
            // seen by the next.
            return serializableObject.Items != null
                ? serializableObject.Items.ConvertToUserAssignmentLite(locationId, workShiftId)
                : Enumerable.Empty<UserAssignmentLiteDataContract>();
        }

        public static byte[] SerializeActivatedAssignments(List<UserAssignmentLiteDataContract> baseUserAssignments, List<WorkShiftAssignmentSmallDataContract> baseWorkShiftAssignments,
            List<UserAssignmentLiteDataContract> dynamicUserAssignments, List<WorkShiftAssignmentSmallDataContract> dynamicWorkShiftAssignments,
            List<UserAssignmentLiteDataContract> staticUserAssignments, List<WorkShiftAssignmentSmallDataContract> staticWorkShiftAssignments,
            List<UserAssignmentLiteDataContract> pushedUserAssignments)
        {
            // Only the three work-shift lists and the pushed user list decide whether anything is
            // written. For example, if only baseUserAssignments has entries and all of these are
            // null or empty, the result is an empty array.
            var hasBaseData = baseWorkShiftAssignments != null && baseWorkShiftAssignments.Count > 0;
            var hasDynamicData = dynamicWorkShiftAssignments != null && dynamicWorkShiftAssignments.Count > 0;
            var hasStaticData = staticWorkShiftAssignments != null && staticWorkShiftAssignments.Count > 0;
            var hasPushedData = pushedUserAssignments != null && pushedUserAssignments.Count > 0;

            if (!hasBaseData && !hasDynamicData && !hasStaticData && !hasPushedData)
            {
                // A zero-length array is returned instead of a serialized, empty
                // ActivatedAssignmentsBlob.
                return new byte[0];
            }

            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                // Each of the seven lists is converted separately, and a null or empty input
                // becomes an empty list instead of null.
                var activatedAssignmentsBlob = new ActivatedAssignmentsBlob
                {
                    BaseLocationUserAssignmentsBlobItems = ConvertToLocationUserAssignmentsBlobItems(baseUserAssignments),
                    BaseWorkShiftAssignmentBlobItems = ConvertWorkShiftAssignmentsSmallToWorkShiftAssignmentBlobItems(baseWorkShiftAssignments),
                    DynamicLocationUserAssignmentsBlobItems = ConvertToLocationUserAssignmentsBlobItems(dynamicUserAssignments),
                    DynamicWorkShiftAssignmentBlobItems = ConvertWorkShiftAssignmentsSmallToWorkShiftAssignmentBlobItems(dynamicWorkShiftAssignments),
                    StaticLocationUserAssignmentsBlobItems = ConvertToLocationUserAssignmentsBlobItems(staticUserAssignments),
                    StaticWorkShiftAssignmentBlobItems = ConvertWorkShiftAssignmentsSmallToWorkShiftAssignmentBlobItems(staticWorkShiftAssignments),
                    PushedLocationUserAssignmentsBlobItems = ConvertToLocationUserAssignmentsBlobItems(pushedUserAssignments)
                };

                Serializer.Serialize(stream, activatedAssignmentsBlob);
                bytes = stream.ToArray();
            }

            return bytes;
        }

        // DataContracts in the activated assignments for subactivities contain only the data needed to write in the blob. 
        public static void DeserializeActivatedAssignments(byte[] bytes, int baseWorkShiftId, List<UserAssignmentLiteDataContract> baseUserAssignments, List<WorkShiftAssignmentLiteDataContract> baseWorkShiftAssignments, 
            int dynamicWorkShiftId, List<UserAssignmentLiteDataContract> dynamicUserAssignments, List<WorkShiftAssignmentLiteDataContract> dynamicWorkShiftAssignments, 
            int staticWorkShiftId, List<UserAssignmentLiteDataContract> staticUserAssignments, List<WorkShiftAssignmentLiteDataContract> staticWorkShiftAssignments, 
            List<UserAssignmentLiteDataContract> pushedUserAssignments)
        {
            ActivatedAssignmentsBlob serializableObject;

            using (var stream = new MemoryStream(bytes))
            {
                // The int work-shift id parameters are not read here, and restored user
                // assignments keep the WorkShiftId stored in each item.
                serializableObject = Serializer.Deserialize<ActivatedAssignmentsBlob>(stream);
            }

            // Every target list is cleared before it is filled, so callers must pass non-null
            // lists, and anything already in them is discarded.
            ConvertUserAssignmentsBlobItemsToUserAssignments(serializableObject.BaseLocationUserAssignmentsBlobItems, baseUserAssignments);
            ConvertWorkShiftAssignmentBlobItemsToWorkShiftAssignments(serializableObject.BaseWorkShiftAssignmentBlobItems, baseWorkShiftAssignments);

            ConvertUserAssignmentsBlobItemsToUserAssignments(serializableObject.DynamicLocationUserAssignmentsBlobItems, dynamicUserAssignments);
            ConvertWorkShiftAssignmentBlobItemsToWorkShiftAssignments(serializableObject.DynamicWorkShiftAssignmentBlobItems, dynamicWorkShiftAssignments);

            ConvertUserAssignmentsBlobItemsToUserAssignments(serializableObject.StaticLocationUserAssignmentsBlobItems, staticUserAssignments);
            ConvertWorkShiftAssignmentBlobItemsToWorkShiftAssignments(serializableObject.StaticWorkShiftAssignmentBlobItems, staticWorkShiftAssignments);

            ConvertUserAssignmentsBlobItemsToUserAssignments(serializableObject.PushedLocationUserAssignmentsBlobItems, pushedUserAssignments);
        }

        /// <summary>
        /// Changes the given user assignment contracts in place and returns nothing.
        /// </summary>
        public static void AddWorkShiftAssignmentDataAndSharedDeviceLoginInfo(IEnumerable<UserAssignmentLiteDataContract> userAssignments, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments, Context context)
        {
            // Distinct ids keep the Contains checks in the filter below short.
            var userIds = userAssignments.Select(ua => ua.UserId).Distinct().ToList();
            var deviceAddressIds = userAssignments.Select(ua => ua.DeviceAddressId).Distinct().ToList();

            // Filtering to reduce amount of loops iterated over userAssignments.
            var filteredWorkShiftAssignments = workShiftAssignments.Where(wsa => userIds.Contains(wsa.UserId) || deviceAddressIds.Contains(wsa.DeviceAddressId)).ToList();

            // The map is built once from the filtered list and shared by every per-assignment
            // call.
            var sharedDeviceToLoggedInUserMap = GetSharedDeviceToLoggedInUserMap(filteredWorkShiftAssignments, context);

            // Calls the private overload for each assignment, passing the same filtered list and
            // map.
            userAssignments.ForEach(ua => AddWorkShiftAssignmentDataAndSharedDeviceLoginInfo(ua, filteredWorkShiftAssignments, sharedDeviceToLoggedInUserMap));
        }

        // Key is DeviceAddress Id, value is User Id.
        private static Dictionary<int, int> GetSharedDeviceToLoggedInUserMap(IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments, Context context)
        {
            // Shared devices with a real id: the logged-in users of these devices are looked up.
            var sharedDeviceAddressIds = workShiftAssignments
                .Where(wsa => wsa.DeviceAddressId > 0 && wsa.DeviceShareKind == DeviceShareKindDataContract.Shared)
                .Select(wsa => wsa.DeviceAddressId);

            // A DeviceAddressId of 0 marks a work-shift assignment without a device, and the user
            // ids of these are collected.
            var deviceLessUserIds = workShiftAssignments
                .Where(wsa => wsa.DeviceAddressId == 0)
                .Select(wsa => wsa.UserId);

            // Keeps devices that have a current user and that are either one of the shared devices
            // or currently used by one of the deviceless users. For example, shared device 7 with
            // current user 42 gives the entry {7: 42}.
            return context.DeviceAddresses
                .Where(da => da.CurrentUser != null &&
                             (sharedDeviceAddressIds.Contains(da.Id) || deviceLessUserIds.Contains(da.CurrentUser.Id)))
                .ToDictionary(da => da.Id, da => da.CurrentUser.Id);
        }

        private static void AddWorkShiftAssignmentDataAndSharedDeviceLoginInfo(UserAssignmentLiteDataContract ua, IEnumerable<WorkShiftAssignmentLiteDataContract> workShiftAssignments, Dictionary<int, int> sharedDeviceToLoggedInUserMap)
        {
            // Matches on the same device and on either the UserId or the MessagingUserId. The
            // result is null when nothing matches, and the null-conditionals below then set null
            // values.
            var workShiftAssignment = workShiftAssignments.FirstOrDefault(wsa => (wsa.UserId == ua.UserId || wsa.MessagingUserId == ua.UserId) && wsa.DeviceAddressId == ua.DeviceAddressId);

            ua.UserIsHidden = workShiftAssignment?.UserIsHidden;  // Since hidden users are in the same WSA as their parent user

            // A device in the map wins. For example, with ua.DeviceAddressId 7 and the map {7:
            // 42}, RealUserId becomes 42. Otherwise the matched work-shift assignment's RealUserId
            // is used, or null.
            ua.RealUserId = sharedDeviceToLoggedInUserMap.ContainsKey(ua.DeviceAddressId) ? (int?)sharedDeviceToLoggedInUserMap[ua.DeviceAddressId] : workShiftAssignment?.RealUserId;

            // First(...).Value equals ua.UserId by construction, so a user who is logged in on any
            // mapped device gets its own UserId as MessagingUserId. For example, UserId 42 with
            // the map {7: 42} gives 42. ContainsValue scans all entries.
            ua.MessagingUserId = sharedDeviceToLoggedInUserMap.ContainsValue(ua.UserId) ? (int?)sharedDeviceToLoggedInUserMap.First(map => map.Value == ua.UserId).Value : workShiftAssignment?.MessagingUserId;

            // Null when no work-shift assignment matched.
            ua.DeviceShareKind = workShiftAssignment?.DeviceShareKind;
        }

        /// <summary>
        /// Materialized with ToList, so the blob gets a fixed list. Example of clamping: UserId -3
        /// is stored as 0, and TeamId 5 stays 5.
        /// </summary>
        private static List<UserAssignmentBlobItem> ConvertToUserAssignmentBlobItems(this IEnumerable<UserAssignmentLiteDataContract> userAssignments)
        {
            return userAssignments
                .Select(item => new UserAssignmentBlobItem
                {
                    DeviceAddressId = item.DeviceAddressId > 0 ? item.DeviceAddressId : 0,
                    EventId = item.EventId,
                    Id = item.Id != System.Guid.Empty ? item.Id : System.Guid.NewGuid(),
                    IsOverride = item.IsOverride,
                    Level = item.Level,
                    TeamId = item.TeamId > 0 ? item.TeamId : 0,
                    TeamKind = item.TeamKind,
                    UserId = item.UserId > 0 ? item.UserId : 0,
                    WorkShiftId = item.WorkShiftId > 0 ? item.WorkShiftId : 0,
                    AssignmentRoleId = item.AssignmentRoleId > 0 ? item.AssignmentRoleId : 0,
                    OwnerId = item.OwnerId > 0 ? item.OwnerId : 0,
                })
                .ToList();
        }

        /// <summary>
        /// The caller's locationId is set on every item. A non-null workShiftId replaces each
        /// stored WorkShiftId, and null keeps the stored value.
        /// </summary>
        private static IEnumerable<UserAssignmentLiteDataContract> ConvertToUserAssignmentLite(this IEnumerable<UserAssignmentBlobItem> userAssignmentBlobItems, int locationId, int? workShiftId)
        {
            return userAssignmentBlobItems.Select(item => new UserAssignmentLiteDataContract
            {
                LocationId = locationId,
                WorkShiftId = workShiftId ?? item.WorkShiftId,
                EventId = item.EventId,
                DeviceAddressId = item.DeviceAddressId,
                Level = item.Level,
                IsOverride = item.IsOverride,
                TeamId = item.TeamId,
                TeamKind = item.TeamKind,
                UserId = item.UserId,
                AssignmentRoleId = item.AssignmentRoleId,
                Id = item.Id,
                OwnerId = item.OwnerId,
            });
        }

        // Converts a list of UserAssignment DataContracts into a list of LocationUserAssignmentsBlobItems, grouped by LocationId.
        // This class in turn contains UserAssignmentBlobItems.
        // Needed to store multiple locations in one blob of ActivatedAssignments.
        private static List<LocationUserAssignmentsBlobItem> ConvertToLocationUserAssignmentsBlobItems(IReadOnlyCollection<UserAssignmentLiteDataContract> userAssignments)
        {
            var retVal = new List<LocationUserAssignmentsBlobItem>();

            // Null or empty input gives an empty list instead of null.
            if (userAssignments == null || userAssignments.Count <= 0)
            {
                return retVal;
            }

            // GroupBy keeps the order in which each location first appears. For example, the
            // locations [3, 5, 3] give a group for 3 with two items, then a group for 5 with one.
            var userAssignmentsGroupedByLocation = userAssignments.GroupBy(ua => ua.LocationId).ToList();

            retVal.AddRange(userAssignmentsGroupedByLocation.Select(locationUserAssignments => new LocationUserAssignmentsBlobItem
            {
                LocationId = locationUserAssignments.Key,
                UserAssignmentBlobItems = locationUserAssignments.ConvertToUserAssignmentBlobItems(),
            }));

            return retVal;
        }

        /// <summary>
        /// Flattens nested objects into plain ids, because the blob stores only ids and flags.
        /// </summary>
        private static List<WorkShiftAssignmentBlobItem> ConvertWorkShiftAssignmentsSmallToWorkShiftAssignmentBlobItems(List<WorkShiftAssignmentSmallDataContract> workShiftAssignments)
        {
            var retVal = new List<WorkShiftAssignmentBlobItem>();

            if (workShiftAssignments == null || workShiftAssignments.Count <= 0)
            {
                return retVal;
            }

            retVal.AddRange(workShiftAssignments.Select(wsa =>
            {
                var blobItem = new WorkShiftAssignmentBlobItem
                {
                    DeviceAddressId = wsa.DeviceAddress != null ? wsa.DeviceAddress.Id : 0,
                    UserId = wsa.User != null ? wsa.User.Id : 0,
                    TeamId = wsa.Team != null ? wsa.Team.Id : 0,
                    OwnerId = wsa.OwnerId,
                    Id = wsa.Id,
                    WorkShiftId = wsa.WorkShiftId,
                    UserIsHidden = wsa.User?.IsHidden ?? false,
                    RealUserId = wsa is { User: not null, User.IsHidden: false } ? wsa.User.Id :
                                 wsa is { DeviceAddress: not null, DeviceAddress.DeviceTypeWithCategory.ShareKind: DeviceShareKindDataContract.Shared } ? wsa.DeviceAddress?.CurrentUser?.Id : default,
                    MessagingUserId = wsa.DeviceAddress is not null ? wsa.DeviceAddress.User.Id :
                                      wsa.User?.SharedDeviceAddresses != null && wsa.User.SharedDeviceAddresses.Any() ? wsa.User.Id : default(int?),
                    DeviceShareKind = (int?)wsa.DeviceAddress?.DeviceTypeWithCategory.ShareKind,

                    TeamRoleCombinationBlobItems = wsa.TeamRoleCombinations != null ? wsa.TeamRoleCombinations.Select(trc => new TeamRoleCombinationBlobItem
                    {
                        Id = trc.Id,
                        TeamId = trc.TeamId,
                        RoleId = trc.RoleId,
                    }).ToList() : null,
                };

                return blobItem;
            }));

            return retVal;
        }

        // The restored DataContracts do not have all information. These DataContracts can be used to write in the blob, but for event editor/application usage
        // the rest of the missing data needs to be added by using the DataContracts of the stored parent activities.
        private static void ConvertUserAssignmentsBlobItemsToUserAssignments(IEnumerable<LocationUserAssignmentsBlobItem> locationUserAssignmentsBlobItems, List<UserAssignmentLiteDataContract> userAssignments)
        {
            // Cleared first so that a null blob section leaves the list empty rather than stale.
            userAssignments.Clear();

            if (locationUserAssignmentsBlobItems == null)
            {
                return;
            }

            foreach (var locationUserAssignmentsBlobItem in locationUserAssignmentsBlobItems)
            {
                // Passing null as workShiftId keeps each item's stored WorkShiftId, and the
                // location comes from the enclosing group. AddRange runs the lazy conversion at
                // once.
                userAssignments.AddRange(locationUserAssignmentsBlobItem.UserAssignmentBlobItems.ConvertToUserAssignmentLite(locationUserAssignmentsBlobItem.LocationId, null));
            }
        }

        // Not really fully restorable, but the dynamic/static one's will be filled in / overwritten with correct values the moment they are activated.
        // The base ones are used during opening, once activated they no longer use the blob data but the actual DataContracts.
        private static void ConvertWorkShiftAssignmentBlobItemsToWorkShiftAssignments(IEnumerable<WorkShiftAssignmentBlobItem> workShiftAssignmentBlobItems, List<WorkShiftAssignmentLiteDataContract> workShiftAssignments)
        {
            // Cleared for the same reason as for the user assignments, so a missing section gives
            // an empty list.
            workShiftAssignments.Clear();

            if (workShiftAssignmentBlobItems == null)
            {
                return;
            }

            // Only the fields stored in the blob are restored, and every other property keeps its
            // default.
            workShiftAssignments.AddRange(workShiftAssignmentBlobItems.Select(wsabi => new WorkShiftAssignmentLiteDataContract
            {
                Id = wsabi.Id,
                WorkShiftId = wsabi.WorkShiftId,
                DeviceAddressId = wsabi.DeviceAddressId,
                UserId = wsabi.UserId,
                TeamId = wsabi.TeamId,
                OwnerId = wsabi.OwnerId,
                UserIsHidden = wsabi.UserIsHidden,
                RealUserId = wsabi.RealUserId,
                MessagingUserId = wsabi.MessagingUserId,
                DeviceShareKind = wsabi.DeviceShareKind != null ? (DeviceShareKindDataContract?)wsabi.DeviceShareKind : null,
                TeamRoleCombinations = wsabi.TeamRoleCombinationBlobItems != null ? wsabi.TeamRoleCombinationBlobItems.Select(trcbi => new WorkShiftAssignmentTeamRoleCombinationDataContract
                {
                    Id = trcbi.Id,
                    TeamId = trcbi.TeamId,
                    RoleId = trcbi.RoleId,
                }).ToList() : null,
            }));
        }
    }
}
