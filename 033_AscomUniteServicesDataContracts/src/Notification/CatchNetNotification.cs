/*
 * Builds and reads back change notifications about CatchNet procedures, each tagged with one of
 * three topic strings and holding a list of Item records of organization id, procedure id and
 * timestamp. The static Added, Updated and Deleted factories turn their arguments into tuples, and
 * the tuple constructor maps those tuples to Item objects before calling JsonifyMe. Parse goes
 * through UnJsonify. The Item list constructor is marked JsonConstructor, so Newtonsoft.Json uses
 * it when deserializing. The Deleted factories fill the timestamp with an empty byte array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Functional;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.DataContracts.Notification
{
	public class CatchNetNotification : EntityNotificationBase
	{
		public const string AddedTopic = "CatchNetProcedureAdded 6661DEB6-21D4-47E3-B35B-A187FB372F7D",
							UpdatedTopic = "CatchNetProcedureUpdated B664A5D1-833E-49BE-9C5A-B2C076983312",
							DeletedTopic = "CatchNetProcedureDeleted 405FE613-9D1E-4333-95D9-8460BFAF8CA7";

		/// <summary>
		/// ToList runs the Select once, here at construction, so CatchNetProcedures holds its own
		/// list of Item objects; a null sequence makes Select throw ArgumentNullException.
		/// </summary>
		protected CatchNetNotification(
		    IEnumerable<Tuple<int, int, byte[]>> catchNetProcs,
		    string topic = default(string))
		    : base(topic)
		{
			this.CatchNetProcedures = catchNetProcs
                .Select(cnp => new Item(cnp.Item1, cnp.Item2, cnp.Item3)).ToList();
			this.JsonifyMe();
		}

		[JsonConstructor]
		protected CatchNetNotification(
			IEnumerable<Item> catchNetProcedures,
			string topic = default(string))
			: base(topic)
		{
			this.CatchNetProcedures = catchNetProcedures.ToList();
			this.JsonifyMe();
		}

		/// <summary>
		/// Leaves CatchNetProcedures null and does not call JsonifyMe.
		/// </summary>
		protected CatchNetNotification(string topic = default(string))
			: base(topic)
		{
		}

		public IEnumerable<Item> CatchNetProcedures { get; private set; }

		public static CatchNetNotification Parse(NotificationData data)
		{
			return UnJsonify<CatchNetNotification>(data);
		}


		public static CatchNetNotification Added(int organizationId, int catchNetProcedureId, byte[] timestamp)
		{
			// One() turns the single tuple into the sequence argument that the tuple constructor
			// expects.
			return new CatchNetNotification((new Tuple<int, int, byte[]>(organizationId, catchNetProcedureId, timestamp)).One(),
                AddedTopic);
		}

		public static CatchNetNotification Updated(int organizationId, int catchNetProcedureId, byte[] timestamp)
		{
            return new CatchNetNotification((new Tuple<int, int, byte[]>(organizationId, catchNetProcedureId, timestamp)).One(),
                UpdatedTopic);
		}

        /// <summary>
        /// Each contract must have a non-null Organization, because its Id is read for every
        /// element.
        /// </summary>
        public static CatchNetNotification Updated(IEnumerable<CatchNetProcedureDataContract> catchNetProcs)
        {
            return new CatchNetNotification(
                catchNetProcs.Select(cnp => Tuple.Create(cnp.Organization.Id, cnp.Id, cnp.Timestamp)),
				UpdatedTopic);
        }

		/// <summary>
		/// Example: Deleted(5, 12) yields an Item with OrganizationId 5, CatchNetProcedureId 12 and
		/// a zero-length Timestamp, not a null one.
		/// </summary>
		public static CatchNetNotification Deleted(int organizationId, int catchNetProcedureId)
		{
            return new CatchNetNotification((new Tuple<int, int, byte[]>(organizationId, catchNetProcedureId, new byte[0])).One(),
                DeletedTopic);
		}

		public static CatchNetNotification Deleted(IEnumerable<CatchNetProcedureDataContract> catchNetProcs)
		{
            return new CatchNetNotification(
                catchNetProcs.Select(cnp => Tuple.Create(cnp.Organization.Id, cnp.Id, new byte[0])),
				DeletedTopic);
		}

		[JsonObject]
		public class Item
		{
			[JsonConstructor]
			public Item(int organizationId, int catchNetProcedureId, byte[] timestamp)
			{
				this.OrganizationId = organizationId;
				this.CatchNetProcedureId = catchNetProcedureId;
				this.Timestamp = timestamp;
			}

			public int OrganizationId { get; private set; }

			public int CatchNetProcedureId { get; private set; }

			public byte[] Timestamp { get; private set; }
		}
	}
}
