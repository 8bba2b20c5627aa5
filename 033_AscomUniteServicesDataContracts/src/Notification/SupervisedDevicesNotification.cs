/*
 * Reports a list of supervised users for one unit id, each entry a user id with a boolean status
 * indicator, under the single topic used by the Updated factory.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class SupervisedDevicesNotification : EntityNotificationBase
	{
		public const string UpdatedTopic = "SupervisedDevicesNotificationUpdated BFE3C2E6-B6AA-4A2B-AD2D-E06A2E5FBFFC";

		[JsonConstructor]
		public SupervisedDevicesNotification(int unitId, List<SupervisedUser> supervisedUsers, string topic = null)
			: base(topic)
		{
			UnitId = unitId;
			SupervisedUsers = supervisedUsers;
		}

		public int UnitId { get; private set; }

		/// <summary>
		/// Unlike UnitId, this list has a public setter, so it can be replaced after construction.
		/// The constructor stores the reference it is given as is.
		/// </summary>
		public List<SupervisedUser> SupervisedUsers { get; set; }

		public static SupervisedDevicesNotification Updated(int unitId, List<SupervisedUser> supervisedUsers) => new SupervisedDevicesNotification(unitId, supervisedUsers, UpdatedTopic);

	}

	public class SupervisedUser
	{
		public int UserId { get; set; }
		public bool StatusIndicator { get; set; }
	}
}
