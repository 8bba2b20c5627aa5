/*
 * Stores messaging-group membership for users and for nested groups, and also a user's
 * device-related fields and a group's broadcast categories. Each method opens its own Entity
 * Framework Context on this.connectionString, changes or reads entities and saves before the
 * context is disposed. Adding a user runs AssertAddUserToMessagingGroup first unless the group is
 * External, and that check uses a separate context, so its loaded entities are not shared with the
 * caller's. Most lookups use Single, which throws InvalidOperationException when an id is missing.
 * Only three methods use SingleOrDefault, and each decides for itself what a missing row means.
 */
namespace Ascom.Unite.Services.Data.Repositories
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Globalization;
	using System.Linq;

	using Ascom.Unite.Services.Data.Converters;
	using Ascom.Unite.Services.Data.Models;
	using Ascom.Unite.Services.DataContracts;
	using Ascom.Unite.Services.Exceptions;

	public partial class UserRepository : Repository
	{
		/// <summary>
		/// Throws on the first rule that fails: the member limits checked through the two Verify
		/// calls, duplicate membership, no message-capable device, and then the rule for the
		/// group's send kind. Returning normally means the user may be added. This method checks
		/// only and writes nothing.
		/// </summary>
		public virtual void AssertAddUserToMessagingGroup(int userId, int messagingGroupId)
		{
			this.VerifyMaxNoOfMembersLimit(messagingGroupId);
			this.VerifyMaxNoOfMembersInAllGroupsLimit(messagingGroupId);
			using (var context = new Context(this.connectionString))
			{
				var messagingGroup =
					context.MessagingGroups.Single(item => item.Id == messagingGroupId);
				if (messagingGroup.MessagingGroupUsers.Any(item => item.User.Id == userId))
				{
					// A second query fetches the user only so that the exception can carry the
					// CallId.
					var userCallId =
						context.Users.Single(item => item.Id == userId).CallId;
					throw new UserExistsOnMessagingGroupException(userId, userCallId, messagingGroupId);
				}

				var user = context.Users.Single(item => item.Id == userId);
				// Any message-capable device address is enough here. The Multicast rule below
				// looks only at the main device.
				if (!user.DeviceAddresses.Any(deviceAdress => deviceAdress.DeviceTypeWithCategory.DeviceType.MessageCapable))
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "User with id {0} does not have any messaging capable device.", userId), "userId");
				}

				// The stored int is cast to the enum. Kinds with no case here, such as External,
				// get no further check after the rules above.
				switch ((MessagingGroupSendKindDataContract)messagingGroup.SendKind)
				{
					case MessagingGroupSendKindDataContract.Broadcast:
						{
							// Broadcast groups take no members. Their targets are the
							// BroadcastCategories edited by the methods further down.
							throw new MessagingGroupUnsupportedMemberTypeException("Broadcast messaging groups does not support members.");
						}

					case MessagingGroupSendKindDataContract.Multicast:
						{
							// Single throws if the user has no main device address, or more than
							// one.
							var mainDevice = user.DeviceAddresses.Single(device => device.IsUserMainDeviceAddress);
							if (!mainDevice.DeviceTypeWithCategory.Category.Multicast)
							{
								throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "User with id {0} does not have Multicast cabable main device.", userId), "userId");
							}

							// The S900 service exemption is checked first, so those main devices
							// have no multicast cap. For others, "< 8" counts existing multicast
							// memberships: with 7 the add passes and makes the 8th, with 8 it
							// throws.
							if (mainDevice.DeviceTypeWithCategory.Category.Service != null && mainDevice.DeviceTypeWithCategory.Category.Service.Equals("S900", StringComparison.OrdinalIgnoreCase)
								|| user.MessagingGroupUsers.Count(item => item.MessagingGroup.SendKind == (int)MessagingGroupSendKindDataContract.Multicast) < MessagingGroupMaxNoOfMulticastMembershipsForDevice)
							{
								// Leaves the switch, so the method returns and the add is allowed.
								break;
							}

							throw new MessagingGroupMaxNoOfMulticastMembershipsForDeviceException(
									string.Format(
										CultureInfo.InvariantCulture,
										"The user (with id {0}) could not be added to the Multicast messaging group (with id {1}) since the max No of multicast group memberships limit (of {2}) was reached.",
										user.Id,
										messagingGroup.Id,
										MessagingGroupMaxNoOfMulticastMembershipsForDevice));
						}

					// Tactical groups need nothing beyond the duplicate and device checks above.
					case MessagingGroupSendKindDataContract.Tactical:
						{
							break;
						}
				}
			}
		}
		/// <summary>
		/// For External groups the assert is skipped, so no limit, duplicate or device checks run
		/// before the insert. The assert opens its own context, so the group and user are loaded
		/// again here.
		/// </summary>
		public virtual void AddUserToMessagingGroup(int userId, int messagingGroupId, string moduleMessagingGroupMemberId)
		{
			using (var context = new Context(this.connectionString))
			{
				var messagingGroup =
					context.MessagingGroups.Single(item => item.Id == messagingGroupId);
				if (messagingGroup.SendKind != (int)MessagingGroupSendKindDataContract.External)
				{
					this.AssertAddUserToMessagingGroup(userId, messagingGroupId);
				}
				var user = context.Users.Single(item => item.Id == userId);
				// The module member id is stored as given and may be null or empty.
				// GetMessagingGroupUsersAsMulticastUser leaves such rows out.
				var messagingGroupUser = new MessagingGroupUser { User = user, MessagingGroup = messagingGroup, ModuleMessagingGroupMemberId = moduleMessagingGroupMemberId };
				context.MessagingGroupUsers.Add(messagingGroupUser);
				context.SaveChanges();
			}
		}
		public virtual void SetExistsOnModule(int userId, bool value)
		{
			using (var context = new Context(this.connectionString))
			{
				context.Users.Single(u => u.Id == userId).ExistsOnModule = value;
				context.SaveChanges();
			}
		}
		/// <summary>
		/// Overwrites five user fields in one SaveChanges call and returns user.Timestamp as read
		/// after that save.
		/// </summary>
		public virtual byte[] SetDeviceRelatedProperties(int userId, bool existsOnModule, string callId, int uusId, string passwordHash2, string pinHash)
		{
			using (var context = new Context(this.connectionString))
			{
				var user = context.Users.Single(u => u.Id == userId);
				user.ExistsOnModule = existsOnModule;
				user.CallId = callId;
				user.UusId = uusId;
				user.PasswordHash2 = passwordHash2;
				user.PinHash = pinHash;
				context.SaveChanges();
				return user.Timestamp;
			}
		}
		/// <summary>
		/// Sets only the two hash fields to null. CallId, UusId and ExistsOnModule stay as they
		/// are.
		/// </summary>
		public virtual void EmptyPasswordHash2AndPin(int userId)
		{
			using (var context = new Context(this.connectionString))
			{
				var user = context.Users.Single(u => u.Id == userId);
				user.PasswordHash2 = null;
				user.PinHash = null;
				context.SaveChanges();
			}
		}
		public virtual void SetModuleMessagingGroupMemberIdForUserMember(int userId, int messagingGroupId, string moduleMessagingGroupMemberId)
		{
			using (var context = new Context(this.connectionString))
			{
				var messagingGroupUser =
					context.MessagingGroupUsers.SingleOrDefault(
						item => item.User.Id == userId && item.MessagingGroup.Id == messagingGroupId);
				// A missing membership gives an ArgumentException naming userId instead of the
				// InvalidOperationException that Single would throw.
				if (messagingGroupUser == null)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} does not contain a user member with id {1}.", messagingGroupId, userId), "userId");
				}

				messagingGroupUser.ModuleMessagingGroupMemberId = moduleMessagingGroupMemberId;
				context.SaveChanges();
			}
		}
		/// <summary>
		/// Does nothing when the user is not a member, so calling it twice is harmless. Setting the
		/// state to Deleted marks the row for deletion on SaveChanges.
		/// </summary>
		public virtual void RemoveUserFromMessagingGroup(int userId, int messagingGroupId)
		{
			using (var context = new Context(this.connectionString))
			{
				var messagingGroupUser =
					context.MessagingGroupUsers.SingleOrDefault(
						item => item.User.Id == userId && item.MessagingGroup.Id == messagingGroupId);
				if (messagingGroupUser != null)
				{
					context.Entry(messagingGroupUser).State = EntityState.Deleted;
					context.SaveChanges();
				}
			}
		}
		/// <summary>
		/// Reads from the group-in-group link table, not from user memberships. Single throws if
		/// the link does not exist.
		/// </summary>
		public virtual string GetMessagingGroupModuleMessagingGroupMemberId(int memberId, int groupId)
		{
			using (var context = new Context(this.connectionString))
			{
				return
					context.RelatedMessagingGroups.Single(
						item => item.MessagingGroupMember.Id == memberId && item.MessagingGroup.Id == groupId)
						.ModuleMessagingGroupMemberId;
			}
		}
		/// <summary>
		/// Pages a group's nested-group links ordered by link Id. Example: with 25 links, index 20
		/// and a limited batch of 10, five are taken, so Index is 25 and TotalCount is 25. Each
		/// result converts the member group, not the link.
		/// </summary>
		public virtual MessagingGroupResultDataContract GetMessagingGroupsByMessagingGroup(int messagingGroupId, int index, int batchCount)
		{
			var limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(this.connectionString))
			{
				var allMessagingGroupsCollection =
					context.MessagingGroups.Single(item => item.Id == messagingGroupId).RelatedMessagingGroups;

				var messagingGroups =
					allMessagingGroupsCollection.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount).ToList();

				return new MessagingGroupResultDataContract
						   {
							   Index = index + messagingGroups.Count(),
							   TotalCount = allMessagingGroupsCollection.Count(),
							   BatchCount = limitedBatchCount,
							   Result = messagingGroups.Select(item => MessagingGroupConverter.ConvertMinimal(item.MessagingGroupMember)).ToList()
						   };
			}
		}
		/// <summary>
		/// Applies the same member-limit checks to the parent group as for users. The member group
		/// is loaded before the duplicate check, so an unknown memberId throws before a duplicate
		/// is detected. A duplicate gives an ArgumentException naming groupId.
		/// </summary>
		public virtual void AddMessagingGroupToMessagingGroup(int memberId, int groupId, string moduleMessagingGroupMemberId)
		{
			this.VerifyMaxNoOfMembersLimit(groupId);
			this.VerifyMaxNoOfMembersInAllGroupsLimit(groupId);
			using (var context = new Context(this.connectionString))
			{
				var group =
					context.MessagingGroups.Single(item => item.Id == groupId);
				var member =
					context.MessagingGroups.Single(item => item.Id == memberId);
				if (group.RelatedMessagingGroups.Any(item => item.MessagingGroupMember.Id == memberId))
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} already contains a messaging group member with id {1}.", groupId, memberId), "groupId");
				}
				var relatedMessagingGroup = new RelatedMessagingGroup { MessagingGroupMember = member, MessagingGroup = group, ModuleMessagingGroupMemberId = moduleMessagingGroupMemberId };
				context.RelatedMessagingGroups.Add(relatedMessagingGroup);
				context.SaveChanges();
			}
		}
		public virtual void SetModuleMessagingGroupMemberIdForMessagingGroupMember(int memberId, int groupId, string moduleMessagingGroupMemberId)
		{
			using (var context = new Context(this.connectionString))
			{
				var relatedMessagingGroup =
					context.RelatedMessagingGroups.SingleOrDefault(
						item => item.MessagingGroupMember.Id == memberId && item.MessagingGroup.Id == groupId);
				// A missing link gives an ArgumentException naming groupId.
				if (relatedMessagingGroup == null)
				{
					throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Messaging group with id {0} does not contain a messaging group member with id {1}.", groupId, memberId), "groupId");
				}
				relatedMessagingGroup.ModuleMessagingGroupMemberId = moduleMessagingGroupMemberId;
				context.SaveChanges();
			}
		}
		/// <summary>
		/// Uses Single, so a missing link throws, unlike RemoveUserFromMessagingGroup, which
		/// ignores it.
		/// </summary>
		public virtual void RemoveMessagingGroupFromMessagingGroup(int memberId, int groupId)
		{
			using (var context = new Context(this.connectionString))
			{
				var relatedMessagingGroup =
					context.RelatedMessagingGroups.Single(
						item => item.MessagingGroupMember.Id == memberId && item.MessagingGroup.Id == groupId);
				context.Entry(relatedMessagingGroup).State = EntityState.Deleted;
				context.SaveChanges();
			}
		}
		public virtual string GetUserModuleMessagingGroupMemberId(int userId, int groupId)
		{
			using (var context = new Context(this.connectionString))
			{
				return
					context.MessagingGroupUsers.Single(
						item => item.User.Id == userId && item.MessagingGroup.Id == groupId)
						.ModuleMessagingGroupMemberId;
			}
		}

		/// <summary>
		/// The first ToArray runs the query in the database, so the converter then runs in memory
		/// on loaded entities and is not translated to SQL. Members with a null or empty module id
		/// are left out.
		/// </summary>
		public virtual MessagingGroupMulticastUserDataContract[] GetMessagingGroupUsersAsMulticastUser(int groupId)
		{
			using (var context = new Context(this.connectionString))
			{
				return context.MessagingGroupUsers
					.Where(item => item.MessagingGroup.Id == groupId && !string.IsNullOrEmpty(item.ModuleMessagingGroupMemberId))
					.ToArray()
					.Select(item => MessagingGroupUserConverter.ConvertToMulticastUser(item))
					.ToArray();
			}
		}

		/// <summary>
		/// Uses the same paging arithmetic as GetMessagingGroupsByMessagingGroup, applied to the
		/// group's broadcast categories. The local named messagingGroups holds categories.
		/// </summary>
		public virtual PaginatedResultDataContract<CategoryDataContract> GetBroadcastCategoriesByMessagingGroup(
			int messagingGroupId,
			int index,
			int batchCount)
		{
			var limitedBatchCount = LimitBatchCount(batchCount);

			using (var context = new Context(this.connectionString))
			{
				var allCategoryCollection =
					context.MessagingGroups.Single(item => item.Id == messagingGroupId).BroadcastCategories;

				var messagingGroups =
					allCategoryCollection.OrderBy(item => item.Id).Skip(index).Take(limitedBatchCount).ToList();

				return new PaginatedResultDataContract<CategoryDataContract>
					{
						Index = index + messagingGroups.Count(),
						TotalCount = allCategoryCollection.Count(),
						BatchCount = limitedBatchCount,
						Result = messagingGroups.Select(item => CategoryConverter.Convert(item)).ToList()
					};
			}
		}

		/// <summary>
		/// Returns without changes unless the stored group is Broadcast. The category set is
		/// replaced by the ids in the contract, so an empty list removes them all.
		/// </summary>
		public virtual void UpdateBroadcastCategoriesForBroadcastMessagingGroup(MessagingGroupDataContract messagingGroup)
		{
			using (var context = new Context(this.connectionString))
			{
				var existingMessagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroup.Id);
				if (existingMessagingGroup.SendKind != (int)MessagingGroupSendKindDataContract.Broadcast)
				{
					return;
				}
				// Clearing first makes the saved set equal the contract's set instead of a union
				// with the old one.
				existingMessagingGroup.BroadcastCategories.Clear();
				var contextCategories = messagingGroup.BroadcastCategories.Select(item => item.Id).ToArray();
				foreach (var categoryId in contextCategories)
				{
					// An unknown category id throws here, before SaveChanges, so nothing from this
					// call is written.
					var category = context.Categories.Single(item => item.Id == categoryId);
					existingMessagingGroup.BroadcastCategories.Add(category);
				}
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Unlike the update method above, this does not check the group's send kind.
		/// </summary>
		public virtual void AddBroadcastCategoryToMessagingGroup(int categoryId, int messagingGroupId)
		{
			using (var context = new Context(this.connectionString))
			{
				var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
				var category = context.Categories.Single(item => item.Id == categoryId);
				messagingGroup.BroadcastCategories.Add(category);
				context.SaveChanges();
			}
		}

		public virtual void RemoveBroadcastCategoryFromMessagingGroup(int categoryId, int messagingGroupId)
		{
			using (var context = new Context(this.connectionString))
			{
				var messagingGroup = context.MessagingGroups.Single(item => item.Id == messagingGroupId);
				var category = context.Categories.Single(item => item.Id == categoryId);
				messagingGroup.BroadcastCategories.Remove(category);
				context.SaveChanges();
			}
		}

		/// <summary>
		/// Forwards with 0 as the messaging group id, and with index, batchCount and filters
		/// unchanged. The defaults are index 0 and batchCount 10.
		/// </summary>
		public virtual MessagingGroupSearchResultDataContract SearchMessagingGroups(string pattern, int index = 0, int batchCount = 10, IEnumerable<MessagingGroupSearchFilterDataContract> filters = null)
		{
			return this.SearchMessagingGroupsForMessagingGroup(0, pattern, index, batchCount, filters);
		}
	}
}
