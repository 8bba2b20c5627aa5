/*
 * Reports one device address that was added, updated or deleted, by id and timestamp, under one of
 * three topics. The factories call the JSON constructor, which sets the id before calling
 * JsonifyMe, and Parse rebuilds a notification through UnJsonify.
 */
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class DeviceAddressNotification : TimeStampEntityNotification
	{
		public const string AddedTopic = "DeviceAddressAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
							DeletedTopic = "DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
							UpdatedTopic = "DeviceAddressUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2";

		[JsonConstructor]
		protected DeviceAddressNotification(
			int deviceAddressId,
			byte[] timestamp,
			string topic = default(string))
			: base(timestamp, topic)
		{
			this.DeviceAddressId = deviceAddressId;
			this.JsonifyMe();
		}

		public int DeviceAddressId { get; private set; }

		public static DeviceAddressNotification Parse(NotificationData data)
		{
			return UnJsonify<DeviceAddressNotification>(data);
		}
		

		public static DeviceAddressNotification Added(int deviceAddressId, byte[] timestamp)
		{
			return new DeviceAddressNotification(deviceAddressId, timestamp, AddedTopic);
		}

		public static DeviceAddressNotification Updated(int deviceAddressId, byte[] timestamp)
		{
			return new DeviceAddressNotification(deviceAddressId, timestamp, UpdatedTopic);
		}

		/// <summary>
		/// The caller supplies no timestamp for a deletion, so an empty byte array, not null, is
		/// passed to the base.
		/// </summary>
		public static DeviceAddressNotification Deleted(int deviceAddressId)
		{
			return new DeviceAddressNotification(deviceAddressId, new byte[0], DeletedTopic);
		}

	}
}
