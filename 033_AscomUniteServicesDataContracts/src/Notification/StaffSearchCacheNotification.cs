/*
 * Tells peers which users, device addresses or assignment roles changed, in one notification per
 * topic. Each topic covers adding, updating or deleting one kind of entity, plus users joining or
 * leaving an organization. Each single-item factory wraps its arguments in one-element arrays and
 * forwards to its plural form. The plural form calls the constructor with the affected id list
 * filled and the other id lists empty. Added and organization topics carry checksums and an
 * optional organization id, updated topics carry checksums and difference paths, and deleted
 * topics carry ids only.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class StaffSearchCacheNotification : EntityNotificationBase
	{
		public const string UsersAddedTopic = "UsersAdded 7BB0C904-F8FC-48FF-9A7F-67AF9AA53425";
		public const string UsersUpdatedTopic = "UsersUpdated BC0BCD56-8E59-46C7-95F0-A82F7D986CA4";
		public const string UsersDeletedTopic = "UsersDeleted CF32891D-09D8-4D69-BBD7-03A936BC6A4D";

		public const string UsersAddedToOrganizationTopic = "UsersAddedToOrganization C5901DC7-93D1-47DA-A327-0E3DFB484E8B";
		public const string UsersRemovedFromOrganizationTopic = "UsersRemovedFromOrganization A6033AD8-A1AE-4500-B5BC-39D139048F99";

		public const string DevicesAddedTopic = "DevicesAdded 44DB302C-2C71-486F-91BF-0DD2CA20C53A";
		public const string DevicesUpdatedTopic = "DevicesUpdated 51B28A2D-B719-411B-A4D8-4643B85B8A2B";
		public const string DevicesDeletedTopic = "DevicesDeleted D17C7C4C-595E-4293-808A-B45E6701DC07";

		public const string AssignmentRolesAddedTopic = "AssignmentRolesAdded 8305B165-1FC4-43F1-816A-F05E8E247C00";
		public const string AssignmentRolesUpdatedTopic = "AssignmentRolesUpdated C2C20462-C1A1-4866-9260-A1347C8AB4EE";
		public const string AssignmentRolesDeletedTopic = "AssignmentRolesDeleted F1960A51-03DA-497A-945C-48CDFCAEA12F";

		/// <summary>
		/// Only assignmentRoleIds gets a default: a null value becomes an empty array. userIds,
		/// deviceAddressIds and checksums are stored as passed. differencePathsArray stays null
		/// except in the three updated factories. Parameter names must match the JSON property
		/// names for Newtonsoft.Json to bind them.
		/// </summary>
		[JsonConstructor]
		public StaffSearchCacheNotification(IEnumerable<int> userIds, IEnumerable<int> deviceAddressIds, IEnumerable<string> checksums, int? organizationId = null, string topic = null, IEnumerable<int> assignmentRoleIds = null, IEnumerable<IEnumerable<string>> differencePathsArray = null)
			: base(topic)
		{
			UserIds = userIds;
			DeviceAddressIds = deviceAddressIds;
			AssignmentRoleIds = assignmentRoleIds ?? new int[0];
			OrganizationId = organizationId;
			Checksums = checksums;
			DifferencePathsArray = differencePathsArray;
			JsonifyMe();
		}

		// used when adding or updating data, notifying peers: here are the changes done
		public IEnumerable<int> UserIds { get; private set; }
		/// <summary>
		/// The single-item factories place their one checksum at index 0, alongside the one id at
		/// index 0 of the filled id list.
		/// </summary>
		public IEnumerable<string> Checksums { get; private set; }
		public IEnumerable<int> DeviceAddressIds { get; private set; }
		public IEnumerable<int> AssignmentRoleIds { get; private set; }
		/// <summary>
		/// UserUpdated, DeviceUpdated and AssignmentRoleUpdated wrap their differencePaths array as
		/// the only element. The value is null on added, deleted and organization topics.
		/// </summary>
		public IEnumerable<IEnumerable<string>> DifferencePathsArray { get; private set; }
		/// <summary>
		/// Set by the organization membership factories, DevicesAdded and AssignmentRolesAdded. The
		/// updated and deleted factories pass null, and callers of the others may also pass null.
		/// </summary>
		public int? OrganizationId { get; private set; }

		/// <summary>
		/// Example: UserAdded(7, "c") sends UserIds [7], DeviceAddressIds [], Checksums ["c"],
		/// AssignmentRoleIds [] and OrganizationId null.
		/// </summary>
		public static StaffSearchCacheNotification UserAdded(int userId, string checksum)
		{
			return UsersAdded(new[] { userId }, new[] { checksum });
		}

		public static StaffSearchCacheNotification UsersAdded(int[] userIds, string[] checksums)
		{
			return new StaffSearchCacheNotification(userIds, new int[0], checksums, null, UsersAddedTopic);
		}

		/// <summary>
		/// Example: UserUpdated(7, "c", paths) becomes UsersUpdated([7], ["c"], [paths]), so
		/// DifferencePathsArray holds exactly one path list.
		/// </summary>
		public static StaffSearchCacheNotification UserUpdated(int userId, string checksum, string[] differencePaths)
		{
			return UsersUpdated(new[] { userId }, new[] { checksum }, new string[][] { differencePaths });
		}

		public static StaffSearchCacheNotification UsersUpdated(int[] userIds, string[] checksums, string[][] differencePathsArray)
		{
			return new StaffSearchCacheNotification(userIds, new int[0], checksums, null, UsersUpdatedTopic, null, differencePathsArray);
		}

		/// <summary>
		/// params lets callers list ids directly. No checksums are sent, and a call with no
		/// arguments carries an empty UserIds.
		/// </summary>
		public static StaffSearchCacheNotification UsersDeleted(params int[] userIds)
		{
			return new StaffSearchCacheNotification(userIds, new int[0], new string[0], null, UsersDeletedTopic);
		}

		/// <summary>
		/// The nullable organization id is forwarded unchanged, so null is sent as null.
		/// </summary>
		public static StaffSearchCacheNotification UserAddedToOrganization(int? organizationId, int userId, string checksum)
		{
			return UsersAddedToOrganization(organizationId, new[] { userId }, new[] { checksum });
		}

		public static StaffSearchCacheNotification UsersAddedToOrganization(int? organizationId, int[] userIds, string[] checksums)
		{
			return new StaffSearchCacheNotification(userIds, new int[0], checksums, organizationId, UsersAddedToOrganizationTopic);
		}

		public static StaffSearchCacheNotification UserRemovedFromOrganization(int? organizationId, int userId, string checksum)
		{
			return UsersRemovedFromOrganization(organizationId, new[] { userId }, new[] { checksum });
		}

		public static StaffSearchCacheNotification UsersRemovedFromOrganization(int? organizationId, int[] userIds, string[] checksums)
		{
			return new StaffSearchCacheNotification(userIds, new int[0], checksums, organizationId, UsersRemovedFromOrganizationTopic);
		}

		public static StaffSearchCacheNotification DeviceAdded(int? organizationId, int deviceAddressId, string checksum)
		{
			return DevicesAdded(organizationId, new[] { deviceAddressId }, new[] { checksum });
		}

		/// <summary>
		/// Device ids go in DeviceAddressIds, while UserIds is an empty array.
		/// </summary>
		public static StaffSearchCacheNotification DevicesAdded(int? organizationId, int[] deviceAddressIds, string[] checksums)
		{
			return new StaffSearchCacheNotification(new int[0], deviceAddressIds, checksums, organizationId, DevicesAddedTopic);
		}

		public static StaffSearchCacheNotification DeviceUpdated(int deviceAddressId, string checksum, string[] differencePaths)
		{
			return DevicesUpdated(new[] { deviceAddressId }, new[] { checksum }, new[] { differencePaths });
		}

		public static StaffSearchCacheNotification DevicesUpdated(int[] deviceAddressIds, string[] checksums, string[][] differencePathsArray)
		{
			return new StaffSearchCacheNotification(new int[0], deviceAddressIds, checksums, null, DevicesUpdatedTopic, null, differencePathsArray);
		}

		public static StaffSearchCacheNotification DevicesDeleted(params int[] deviceAddressIds)
		{
			return new StaffSearchCacheNotification(new int[0], deviceAddressIds, new string[0], null, DevicesDeletedTopic);
		}

		public static StaffSearchCacheNotification AssignmentRoleAdded(int? organizationId, int assignmentRoleId, string checksum)
		{
			return AssignmentRolesAdded(organizationId, new[] { assignmentRoleId }, new[] { checksum });
		}

		/// <summary>
		/// Role ids go through the sixth constructor parameter, after the topic, while both the
		/// user and device lists are empty.
		/// </summary>
		public static StaffSearchCacheNotification AssignmentRolesAdded(int? organizationId, int[] assignmentRoleIds, string[] checksums)
		{
			return new StaffSearchCacheNotification(new int[0], new int[0], checksums, organizationId, AssignmentRolesAddedTopic, assignmentRoleIds);
		}

		public static StaffSearchCacheNotification AssignmentRoleUpdated(int assignmentRoleId, string checksum, string[] differencePaths)
		{
			return AssignmentRolesUpdated(new[] { assignmentRoleId }, new[] { checksum }, new[] { differencePaths });
		}

		public static StaffSearchCacheNotification AssignmentRolesUpdated(int[] assignmentRoleIds, string[] checksums, string[][] differencePathsArray)
		{
			return new StaffSearchCacheNotification(new int[0], new int[0], checksums, null, AssignmentRolesUpdatedTopic, assignmentRoleIds, differencePathsArray);
		}

		/// <summary>
		/// Forwards to the params overload with a one-element array; no organization id or checksum
		/// is involved.
		/// </summary>
		public static StaffSearchCacheNotification AssignmentRoleDeleted(int assignmentRoleId)
		{
			return AssignmentRolesDeleted(new[] { assignmentRoleId });
		}

		public static StaffSearchCacheNotification AssignmentRolesDeleted(params int[] assignmentRoleIds)
		{
			return new StaffSearchCacheNotification(new int[0], new int[0], new string[0], null, AssignmentRolesDeletedTopic, assignmentRoleIds);
		}
	}
}
