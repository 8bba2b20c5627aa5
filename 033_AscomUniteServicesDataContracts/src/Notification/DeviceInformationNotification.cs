/*
 * Reports device information that was added, updated or deleted. It holds either one id with its
 * timestamp or, for AddedMulti, a batch of ids with a sequence of timestamps. Every factory goes
 * through the one constructor, which also serves JSON deserialization, and Parse uses UnJsonify.
 */
using System.Collections.Generic;
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class DeviceInformationNotification : TimeStampEntityNotification
	{
		public const string AddedTopic = "DeviceInformationAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
							AddedMultiTopic = "DeviceInformationAddedMulti 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
							UpdatedTopic = "DeviceInformationUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
							DeletedTopic = "DeviceInformationDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

		[JsonConstructor]
		protected DeviceInformationNotification(
			int deviceInformationId,
			byte[] timestamp,
			string topic = default(string),
			IEnumerable<int> deviceInformationIds = default(IEnumerable<int>),
			IEnumerable<byte[]> timestamps = default(IEnumerable<byte[]>))
			: base(timestamp, topic)
		{
			this.DeviceInformationId = deviceInformationId;
			// The sequences are copied into new lists, so later changes to the caller's
			// collections do not show here. The single-item factories leave both properties null,
			// not empty.
			this.DeviceInformationIds = deviceInformationIds != null ? new List<int>(deviceInformationIds) : null;
			this.Timestamps = timestamps != null ? new List<byte[]>(timestamps) : null;
			this.JsonifyMe();
		}
        
		public int DeviceInformationId { get; private set; }

		public IEnumerable<int> DeviceInformationIds { get; private set; }

        public IEnumerable<byte[]> Timestamps { get; private set; }

        public static DeviceInformationNotification Parse(NotificationData data)
		{
			return UnJsonify<DeviceInformationNotification>(data);
		}
		

		public static DeviceInformationNotification Added(int deviceInformationId, byte[] timestamp)
		{
			return new DeviceInformationNotification(deviceInformationId, timestamp, AddedTopic);
		}

		public static DeviceInformationNotification AddedMulti(IEnumerable<int> deviceInformationIds, IEnumerable<byte[]> timestamps)
		{
			// A batch notification puts 0 in DeviceInformationId and null as the base timestamp,
			// so the ids and timestamps are read from the two lists. Example: AddedMulti([1, 2],
			// [a, b]) gives DeviceInformationIds [1, 2] and Timestamps [a, b].
			return new DeviceInformationNotification(0, null, AddedMultiTopic, deviceInformationIds: deviceInformationIds, timestamps: timestamps);
		}

		public static DeviceInformationNotification Updated(int deviceInformationId, byte[] timestamp)
		{
			return new DeviceInformationNotification(deviceInformationId, timestamp, UpdatedTopic);
		}

		public static DeviceInformationNotification Deleted(int deviceInformationId)
		{
			return new DeviceInformationNotification(deviceInformationId, new byte[0], DeletedTopic);
		}

	}
}
