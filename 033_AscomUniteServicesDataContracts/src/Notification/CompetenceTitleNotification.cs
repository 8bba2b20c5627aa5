/*
 * Reports a competence title that was added, updated or deleted. It keeps the title id, a
 * timestamp passed to the base class, and the id again as text in Content. Parse accepts two
 * forms: JSON content when present, otherwise the plain id in Content.
 */
using System;
using System.Globalization;
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class CompetenceTitleNotification : TimeStampEntityNotification
	{
		public const string AddedTopic = "CompetenceTitleAdded 41EEF492-D524-4BA7-9E4F-88245C4B95D5",
							UpdatedTopic = "CompetenceTitleUpdated 557C2F52-1A09-4A07-980E-62B158311AAF",
							DeletedTopic = "CompetenceTitleDeleted DA2FDC8B-ABD2-4C49-A1E3-169172A61A2D";

		[JsonConstructor]
		protected CompetenceTitleNotification(
			int competenceTitleId,
			byte[] timestamp,
			string topic = default(string))
			: base(timestamp, topic)
		{
			this.CompetenceTitleId = competenceTitleId;
			// Invariant culture keeps the text as plain digits; for example, 42 becomes "42",
			// which is what the fallback branch of Parse reads back.
			this.Content = String.Format(CultureInfo.InvariantCulture, "{0}", competenceTitleId);
			this.JsonifyMe();
		}

		public static CompetenceTitleNotification Parse(NotificationData data)
		{
			// Without JSON content only the id is known, so the rebuilt notification gets an empty
			// timestamp and the default topic.
			if (!string.IsNullOrEmpty(data.JsonContent))
				return UnJsonify<CompetenceTitleNotification>(data);
			else
				return new CompetenceTitleNotification(EntityNotificationBase.Parse<int>(data.Content), new byte[0]);
		}
		public int CompetenceTitleId { get; private set; }

		public static CompetenceTitleNotification Added(int competenceTitleId, byte[] timestamp)
		{
			return new CompetenceTitleNotification(competenceTitleId, timestamp, AddedTopic);
		}

		public static CompetenceTitleNotification Updated(int competenceTitleId, byte[] timestamp)
		{
			return new CompetenceTitleNotification(competenceTitleId, timestamp, UpdatedTopic);
		}

		public static CompetenceTitleNotification Deleted(int competenceTitleId)
		{
			return new CompetenceTitleNotification(competenceTitleId, new byte[0], DeletedTopic);
		}
	}
}
