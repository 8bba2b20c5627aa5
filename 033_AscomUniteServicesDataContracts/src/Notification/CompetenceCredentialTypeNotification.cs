/*
 * Reports competence credential types that were added or deleted, as a list of type ids under one
 * of two topics. The factories pass their params arrays to the constructor, which copies them into
 * a list before calling JsonifyMe, and Parse restores a notification through UnJsonify.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class CompetenceCredentialTypeNotification : EntityNotificationBase
	{
		public const string AddedTopic = "CredentialTypeAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
							DeletedTopic = "CredentialTypeDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142";

		[JsonConstructor]
		protected CompetenceCredentialTypeNotification(
			IEnumerable<int> competenceCredentialTypeIds,
			string topic = default(string))
			: base(topic)
		{
			// A null sequence makes ToList throw ArgumentNullException. Calling Added() with no
			// arguments passes an empty array and gives an empty list.
			this.CompetenceCredentialTypeIds = competenceCredentialTypeIds.ToList();
			this.JsonifyMe();
		}

		public IEnumerable<int> CompetenceCredentialTypeIds { get; private set; }

		public static CompetenceCredentialTypeNotification Parse(NotificationData data)
		{
			return UnJsonify<CompetenceCredentialTypeNotification>(data);
		}


		public static CompetenceCredentialTypeNotification Added(params int[] competenceCredentialTypeIds)
		{
			return new CompetenceCredentialTypeNotification(competenceCredentialTypeIds, AddedTopic);
		}

		public static CompetenceCredentialTypeNotification Deleted(params int[] competenceCredentialTypeIds)
		{
			return new CompetenceCredentialTypeNotification(competenceCredentialTypeIds, DeletedTopic);
		}
	}
}
