/*
 * Reports device types with category that were added, updated or deleted, or whose shared users
 * changed. Each holds the type id, a site id, an optional module id and a timestamp. The
 * constructor is private, so instances come only from the static factories or from Newtonsoft.Json
 * deserialization, which can call a private constructor marked JsonConstructor. Parse reads a
 * notification back through UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class DeviceTypeWithCategoryNotification : TimeStampEntityNotification
	{
		public const string AddedTopic = "DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C",
							UpdatedTopic = "DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
							DeletedTopic = "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC",
							SharedUsersChangedTopic = "DeviceTypeWithCategorySharedUsersChanged B9ABB7EE-F8C8-4A69-90C3-EA30135280F7";


		public static DeviceTypeWithCategoryNotification Added(
			int deviceTypeWithCategoryId,
			int siteId,
			byte[] timestamp,
			int? moduleId = null)
		{
			return new DeviceTypeWithCategoryNotification(deviceTypeWithCategoryId, siteId, timestamp, AddedTopic, moduleId);
		}

		public static DeviceTypeWithCategoryNotification Updated(
			int deviceTypeWithCategoryId,
			int siteId,
			byte[] timestamp,
			int? moduleId = null)
		{
			return new DeviceTypeWithCategoryNotification(deviceTypeWithCategoryId, siteId, timestamp, UpdatedTopic, moduleId);
		}

		public static DeviceTypeWithCategoryNotification Deleted(
			int deviceTypeWithCategoryId,
			int siteId,
			int? moduleId = null)
		{
			// A deletion passes an empty byte array as its timestamp.
			return new DeviceTypeWithCategoryNotification(deviceTypeWithCategoryId, siteId, new byte[0], DeletedTopic, moduleId);
		}

		/// <summary>
		/// This factory takes no site id and passes 0, so SiteId is 0 for every notification with
		/// SharedUsersChangedTopic.
		/// </summary>
		public static DeviceTypeWithCategoryNotification SharedUsersChanged(int deviceTypeWithCategoryId, byte[] timestamp, int? moduleId = null)
		{
			return new DeviceTypeWithCategoryNotification(deviceTypeWithCategoryId, 0, timestamp, SharedUsersChangedTopic, moduleId);
		}

		/// <summary>
		/// Sets all three ids before calling JsonifyMe; moduleId stays null unless the caller of a
		/// factory supplies it.
		/// </summary>
		[JsonConstructor]
		private DeviceTypeWithCategoryNotification(
			int deviceTypeWithCategoryId,
			int siteId,
			byte[] timestamp,
			string topic = default(string),
			int? moduleId = null)
			: base(timestamp, topic)
		{
			this.DeviceTypeWithCategoryId = deviceTypeWithCategoryId;
			this.SiteId = siteId;
			this.ModuleId = moduleId;
			this.JsonifyMe();
		}

		public static DeviceTypeWithCategoryNotification Parse(NotificationData data)
		{
			return UnJsonify<DeviceTypeWithCategoryNotification>(data);
		}
		public int DeviceTypeWithCategoryId { get; private set; }
		public int SiteId { get; private set; }
		public int? ModuleId { get; private set; }
	}
}
