/*
 * Reports that synchronization finished for a set of sync ids, tagged with a topic naming the kind
 * of data synced. CreateNotification translates a caller-supplied topic string into one of this
 * class's topic constants through a switch. Private factories then build the instance, and any
 * topic the switch does not recognise becomes a plain Completed notification. Parse reads an
 * instance back through UnJsonify.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class SyncCompletedNotification : EntityNotificationBase
	{
		public const string UserAddedTopic = "UserAdded 069659EC-AFFC-4E5C-A163-6E1C24B28C2D";
		public const string UserUpdatedTopic = "UserUpdated 032CCF29-EA8D-44FC-A7B7-86B84AA5F835";
		public const string DeviceAddressAddedTopic = "DeviceAddressAdded D87DC606-CDB7-4147-8026-86201DE9F2D0";
		public const string DeviceAddressUpdatedTopic = "DeviceAddressUpdated A26EB71C-C669-4E53-8F98-733AE5019C9A";
		public const string MessagingGroupUserAddedTopic = "MessagingGroupUserAdded 53428A4E-F25C-489B-AA0C-D89E9D3B16C3";
		public const string UsersAddedToMessagingGroupTopic = "UsersAddedToMessagingGroup 53428A4E-F25C-489B-AA0C-D89E9D3B16C3";
	    public const string MessagingGroupMessagingGroupAddedTopic = "MessagingGroupGroupAdded 268D302A-1A2B-4703-9FC3-D1DE7AFF0FA9";
		public const string MessagingGroupsAddedToMessagingGroupTopic = "MessagingGroupsAddedToMessagingGroup 53428A4E-F25C-489B-AA0C-D89E9D3B16C3";
		public const string MessagingGroupAddedTopic = "MessagingGroupAdded 3DB46775-53E7-4D23-BD5F-ACFE25D875EC";

		public const string CompletedTopic = "Completed 2D6B29C3-4099-4C92-A081-1266C7B9B8DC";

		/// <summary>
		/// Because this constructor is protected, code outside subclasses gets instances from
		/// CreateNotification or from Newtonsoft.Json through this constructor. syncIds is stored
		/// as given, including null.
		/// </summary>
		[JsonConstructor]
		protected SyncCompletedNotification(IEnumerable<int> syncIds, string topic = null)
			: base(topic)
		{
			SyncIds = syncIds;

			JsonifyMe();
		}

		public IEnumerable<int> SyncIds
		{
			get;
			private set;
		}

		public static SyncCompletedNotification Parse(NotificationData data) => UnJsonify<SyncCompletedNotification>(data);

		/// <summary>
		/// Case labels match by exact, case-sensitive string equality. For the seven literal
		/// labels, the result carries this class's constant for that case, not the input string.
		/// UsersAddedToMessagingGroupTopic and MessagingGroupsAddedToMessagingGroupTopic come back
		/// unchanged. A null or unknown topic falls to default, so the result is never null.
		/// </summary>
		public static SyncCompletedNotification CreateNotification(IEnumerable<int> syncIds, string topic)
		{
			SyncCompletedNotification notification = null;

			switch (topic)
			{
				case "UserAdded 329D861A-202F-4055-A680-7B591A3C6D7B":
					notification = UserAdded(syncIds);
					break;
				case "UserUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2":
					notification = UserUpdated(syncIds);
					break;
				case "DeviceAddressAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E":
					notification = DeviceAddressAdded(syncIds);
					break;
				case "DeviceAddressUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2":
					notification = DeviceAddressUpdated(syncIds);
					break;
				case "UserAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A":
					notification = MessagingGroupUserAdded(syncIds);
					break;
				// This case and the one for MessagingGroupsAddedToMessagingGroupTopic call the
				// constructor directly, keeping the input topic as the output topic.
				case UsersAddedToMessagingGroupTopic:
					notification = new SyncCompletedNotification(syncIds, UsersAddedToMessagingGroupTopic);
					break;
				case "MessagingGroupAddedToMessagingGroup D609646D-0A93-4F71-8E06-A4F14A99208A":
					notification = MessagingGroupMessagingGroupAdded(syncIds);
					break;
				case MessagingGroupsAddedToMessagingGroupTopic:
					notification = new SyncCompletedNotification(syncIds, MessagingGroupsAddedToMessagingGroupTopic);
					break;
		        case "MessagingGroupAdded 1314A3C5-A04B-4D62-8DB2-9EF7FD9EF2E3":
		            notification = MessagingGroupAdded(syncIds);
		            break;
		        // Any topic not listed above, including null, yields a notification with
		        // CompletedTopic.
		        default:
					notification = Completed(syncIds);
					break;
			}

			return notification;
		}

		/// <summary>
		/// Private helpers, one per mapped topic, each pairing the sync ids with a fixed constant;
		/// within this class, CreateNotification is their only caller.
		/// </summary>
		static SyncCompletedNotification UserAdded(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, UserAddedTopic);
		static SyncCompletedNotification UserUpdated(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, UserUpdatedTopic);
		static SyncCompletedNotification DeviceAddressAdded(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, DeviceAddressAddedTopic);
		static SyncCompletedNotification DeviceAddressUpdated(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, DeviceAddressUpdatedTopic);
		static SyncCompletedNotification MessagingGroupUserAdded(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, MessagingGroupUserAddedTopic);
		static SyncCompletedNotification MessagingGroupMessagingGroupAdded(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, MessagingGroupMessagingGroupAddedTopic);
	    static SyncCompletedNotification MessagingGroupAdded(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, MessagingGroupAddedTopic);
	    static SyncCompletedNotification Completed(IEnumerable<int> syncIds) => new SyncCompletedNotification(syncIds, CompletedTopic);
    }
}
