/*
 * Describes a delete or a move of a user, organization or location as an anonymous query. The
 * constructor is private, so instances come only from the static factories. Each factory fixes the
 * object type and the operation and takes the identifier, and the move factories also set
 * ParentId. SiteId and ForceDeleteUser are set only by TestDeleteUser; every other factory leaves
 * them at 0 and false.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.AnonymousQueries
{
	public enum TestObjectType
	{
		User,
		Organization,
		Location
	}

	public enum TestOperation
	{
		Delete,
		Move
	}

	[DataContract]
	public class TestDeleteOrMoveAnonymousQuery : AnonymousQuery
	{
		/// <summary>
		/// Object initializer values are assigned after the private constructor runs, so ParentId
		/// stays null for a user delete.
		/// </summary>
		public static TestDeleteOrMoveAnonymousQuery TestDeleteUser(int id, int siteId, bool forceDeleteUser)
        {
			return new TestDeleteOrMoveAnonymousQuery(TestObjectType.User, TestOperation.Delete, id)
			{
				SiteId = siteId, ForceDeleteUser = forceDeleteUser
			};
		}

		public static TestDeleteOrMoveAnonymousQuery TestDeleteOrganization(int id)
        {
			return new TestDeleteOrMoveAnonymousQuery(TestObjectType.Organization, TestOperation.Delete, id);
        }

		public static TestDeleteOrMoveAnonymousQuery TestDeleteLocation(int id)
		{
			return new TestDeleteOrMoveAnonymousQuery(TestObjectType.Location, TestOperation.Delete, id);
		}

		public static TestDeleteOrMoveAnonymousQuery TestMoveOrganization(int id, int? parentId)
        {
			return new TestDeleteOrMoveAnonymousQuery(TestObjectType.Organization, TestOperation.Move, id, parentId);
		}

		public static TestDeleteOrMoveAnonymousQuery TestMoveLocation(int id, int? parentId)
		{
			return new TestDeleteOrMoveAnonymousQuery(TestObjectType.Location, TestOperation.Move, id, parentId);
		}

		/// <summary>
		/// ObjectType and TestOperation are paired only by the factories. Delete is made for all
		/// three object types, and Move only for organizations and locations.
		/// </summary>
		private TestDeleteOrMoveAnonymousQuery(TestObjectType objectType, TestOperation testOperation,
			int id, int? parentId = null)
        {
			this.ObjectType = objectType;
			this.TestOperation = testOperation;
			this.Id = id;
			this.ParentId = parentId;
        }

		[DataMember]
		public TestObjectType ObjectType { get; set; }

		[DataMember]
		public TestOperation TestOperation { get; set; }

		[DataMember]
		public int Id { get; set; }

		/// <summary>
		/// Null for every delete factory, because they rely on the constructor's default; a move
		/// passes whatever parentId it receives, null included.
		/// </summary>
		[DataMember]
		public int? ParentId { get; set; }

		[DataMember]
		public int SiteId { get; set; }

		[DataMember]
		public bool ForceDeleteUser { get; set; }
	}
}
