/*
 * Reports groups of device addresses added as fixed, functional, personal or shared, each kind
 * under its own topic, with an optional organization id. The four factories differ only in the
 * topic they pass. The shared constructor copies the ids into a list, sets both properties and
 * then calls JsonifyMe, and Parse rebuilds a notification through UnJsonify.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class DeviceAddressesNotification : EntityNotificationBase
	{
		public const string FixedAddedTopic = "FixedDeviceAddressesAdded 51BC7738-480A-4C2C-95AA-A307D8F90EDA",
			FunctionalAddedTopic = "FunctionalDeviceAddressesAdded BDDDBF77-3E49-4412-9416-A2C2EFACC299",
			PersonalAddedTopic = "PersonalDeviceAddressesAdded 68811A83-2224-46B9-92B2-6E1927B07E33",
			SharedAddedTopic = "SharedDeviceAddressesAdded 9DA362EB-20E6-4FB5-B871-E14111037DA3";

		[JsonConstructor]
		protected DeviceAddressesNotification(
			IEnumerable<int> deviceAddressIds,
			int? organizationId,
			string topic = default(string))
			: base(topic)
		{
			this.OrganizationId = organizationId;
			// ToList takes a snapshot, so later changes to the caller's sequence do not show here;
			// a null sequence throws ArgumentNullException.
			this.DeviceAddressIds = deviceAddressIds.ToList();
			this.JsonifyMe();
		}

		public static DeviceAddressesNotification Parse(NotificationData data)
		{
			return UnJsonify<DeviceAddressesNotification>(data);
		}

		public int? OrganizationId { get; private set; }

		public IEnumerable<int> DeviceAddressIds { get; private set; }


		/// <summary>
		/// If orgId is left out, OrganizationId stays null; the same holds for the other three
		/// factories.
		/// </summary>
		public static DeviceAddressesNotification FunctionalAdded(
			IEnumerable<int> deviceAddressIds,
			int? orgId = default(int?))
		{
			return new DeviceAddressesNotification(deviceAddressIds, orgId, FunctionalAddedTopic);
		}

		public static DeviceAddressesNotification FixedAdded(
			IEnumerable<int> deviceAddressIds,
			int? orgId = default(int?))
		{
			return new DeviceAddressesNotification(deviceAddressIds, orgId, FixedAddedTopic);
		}

		public static DeviceAddressesNotification PersonalAdded(
			IEnumerable<int> deviceAddressIds,
			int? orgId = default(int?))
		{
			return new DeviceAddressesNotification(deviceAddressIds, orgId, PersonalAddedTopic);
		}

		public static DeviceAddressesNotification SharedAdded(
			IEnumerable<int> deviceAddressIds,
			int? orgId = default(int?))
		{
			return new DeviceAddressesNotification(deviceAddressIds, orgId, SharedAddedTopic);
		}
	}
}
