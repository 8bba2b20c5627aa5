/*
 * Reads and changes device addresses and their links to users, organizations and licence counts
 * for the site setup repository. Each method opens its own Context from connectionString and
 * disposes it before returning, so no tracked entities outlive a call and every change is
 * committed by that method's own SaveChanges. Results go back to callers as data contracts built
 * by DeviceAddressConverter after the query or save. Deletions first pass each id through
 * DataLinkRepository.AssertAndEffectuateDataLink, and only then is the row marked deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ascom.Unite.Services.Data.Converters;
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Exceptions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Data.Repositories
{
	public partial class SystemSetupRepository : Repository
	{
		/// <summary>
		/// With no licence claim, counts users per service who hold an address of an alarm- or
		/// message-capable device type in that service or share it, then sums the per-service
		/// counts. A user in two services counts twice: service A with users {1,2} and B with {2}
		/// gives 2 + 1 = 3. With a claim, counts distinct non-hidden users reached from that
		/// claim's roles.
		/// </summary>
		public virtual int GetDeviceLicenceCountByLicenseClaimOrServices(string licenseClaim, IEnumerable<string> services)
		{
			using (var context = new Context(connectionString))
			{
				if (licenseClaim.IsNullOrEmpty())
				{
					// ToList runs the database query, so the grouping by service and the distinct
					// user count inside each group happen in memory.
					return context.DeviceTypeWithCategories.Where(item => services.Contains(item.Category.Service))
						.Where(item => item.DeviceType.AlarmCapable || item.DeviceType.MessageCapable)
						.Select(item => new
						{
							Service = item.Category.Service,
							UserIds = item.DeviceAddresses.Where(da => da.User != null).Select(da => da.User.Id).Union(item.SharingUsers.Select(u => u.Id))
						})
						.ToList().GroupBy(item => item.Service).Select(item => new {
							Service = item.Key,
							Count = item.SelectMany(v => v.UserIds).Distinct().Count()
						}).Sum(item => item.Count);
				}
				else
				{
					return context.Claims.Where(c => c.Value == licenseClaim).SelectMany(c => c.Roles).SelectMany(r => r.RoleAssociations).SelectMany(ra => ra.AccessRightGroups).SelectMany(g => g.Users).Where(u => !u.IsHidden).Select(u => u.Id).Distinct().Count();
				}
			}
		}

		public virtual IEnumerable<Tuple<int, int>> GetDeviceAddressesByCategoryIdCount(bool onlyAssignedToUsers, bool onlyAlarmOrMessageCapable)
		{
			using (var context = new Context(connectionString))
			{
				// Grouping starts from device types with categories, so a category whose device
				// types have no addresses still appears with count 0. Each tuple is (category id,
				// address count), and each flag narrows the query only when true.
				return context.DeviceTypeWithCategories.Where(item =>
						!onlyAlarmOrMessageCapable ||
						item.DeviceType.AlarmCapable ||
						item.DeviceType.MessageCapable
					).GroupBy(item => item.Category.Id, (key, group) => new
					{
						Key = key,
						Count = group.SelectMany(item => item.DeviceAddresses).Count(item => !onlyAssignedToUsers || item.User != null)
					}).ToList().Select(item => new Tuple<int, int>(item.Key, item.Count)).ToList();
			}
		}

		public virtual IEnumerable<DeviceAddressDataContract> GetMainDeviceAddressesByOrganization(int organizationId)
		{
			// Because && binds tighter than ||, any address owned by the organization qualifies,
			// and the user conditions apply only to the second case: main addresses of users who
			// belong to the organization.
			using (var context = new Context(connectionString))
				return AddDefaultIncludes(context.DeviceAddresses).Where(
					deviceAddress => deviceAddress.Organization.Id == organizationId ||
						 deviceAddress.IsUserMainDeviceAddress &&
						 deviceAddress.User != null &&
						 deviceAddress.User.Organizations.Any(org => org.Id == organizationId)).ToList().Select(item => DeviceAddressConverter.Convert(item)).ToList();
		}

		public virtual IEnumerable<DeviceAddressDataContract> GetMainDeviceAddressesNotBelongingToAnyOfTheseOrganizations(IEnumerable<int> orgIds, SiteDataContract site)
		{
			// Keeps main addresses at the given site whose user is in none of orgIds. An empty
			// orgIds keeps every main address with a user at that site.
			using (var context = new Context(connectionString))
				return AddDefaultIncludes(context.DeviceAddresses).Where(
					deviceAddress => deviceAddress.Site.Id == site.Id &&
						 deviceAddress.IsUserMainDeviceAddress &&
						 deviceAddress.User != null &&
						 !deviceAddress.User.Organizations.Any(org => orgIds.Contains(org.Id))).ToList().Select(item => DeviceAddressConverter.Convert(item)).ToList();
		}

		public virtual IEnumerable<int> GetDeviceAddressesByOrganization(int organizationId)
		{
			using (var context = new Context(connectionString))
			{
				// Single throws if no organization has this id.
				var org = OrganizationConverter.Convert(context.Organizations.Single(item => item.Id == organizationId));
				// Ids of the organization and of the nodes reached through Children go to the
				// stored procedure helper, which uses the same open context.
				return StoredProcedureHelper.GetDeviceAddressesByOrganization(org.FlattenHierarchy(c => c.Children).Select(item => item.Id), context);
			}
		}

		public virtual DeviceAddressDataContract AddDeviceAddress(DeviceAddressDataContract deviceAddress, int numberPlanId)
		{
			using (var context = new Context(connectionString))
			{
				var addressForStorage = new DeviceAddress();
				DeviceAddressConverter.Populate(addressForStorage, deviceAddress);
				// Site and device type are loaded from this context by id, so the new row points
				// at existing rows. Single throws if either id is missing.
				var site = context.Sites.Single(item => item.Id == deviceAddress.Site.Id);
				addressForStorage.Site = site;
				// The device type is optional; without it the reference is left unset.
				if (deviceAddress.DeviceTypeWithCategory != null)
					addressForStorage.DeviceTypeWithCategory = context.DeviceTypeWithCategories.Single(item=>item.Id == deviceAddress.DeviceTypeWithCategory.Id);
				var selectedNumberPlan = context.NumberPlans.Single(item => item.Id == numberPlanId);
				context.DeviceAddresses.Add(addressForStorage);
				addressForStorage.NumberPlan = selectedNumberPlan;
				context.SaveChanges();
				// The contract is built from the entity after SaveChanges, so it reflects the
				// saved row.
				return DeviceAddressConverter.Convert(addressForStorage);
			}
		}

		public virtual DeviceAddressDataContract UpdateDeviceAddress(DeviceAddressDataContract deviceAddress)
		{
			using (var context = new Context(connectionString))
			{
				var addressForStorage = context.DeviceAddresses.Single(item => item.Id == deviceAddress.Id);
				// Optimistic concurrency check. If the stored row changed after the caller read
				// it, the timestamps differ byte for byte, and the exception carries both values.
				if (!addressForStorage.Timestamp.SequenceEqual(deviceAddress.Timestamp))
					throw new UpdateConflictException(typeof(DeviceAddress), deviceAddress.Id, deviceAddress.Timestamp, addressForStorage.Timestamp);
				DeviceAddressConverter.Populate(addressForStorage, deviceAddress);
				context.SaveChanges();
				return DeviceAddressConverter.Convert(addressForStorage);
			}
		}

		public virtual void DeleteDeviceAddresses(IEnumerable<int> deviceAddresses, int siteId)
		{
			using (var context = new Context(connectionString))
			{
				var dataLinkRepository = new DataLinkRepository();
				// Each id is checked by the data link step and then marked deleted. The single
				// SaveChanges below commits all of the deletions together.
				deviceAddresses.ToList().ForEach(remove =>
				{
					dataLinkRepository.AssertAndEffectuateDataLink<DeviceAddressDataContract>(remove);
					DeviceAddress devAdresses = context.DeviceAddresses.SingleOrDefault(x => x.Id == remove);
					context.Entry(devAdresses).State = System.Data.Entity.EntityState.Deleted;
				});
				context.SaveChanges();
			}
		}

		public virtual void DeleteDeviceAddress(int id)
		{
			// The data link check runs before the context is opened, so the address is not loaded
			// when that step throws.
			new DataLinkRepository().AssertAndEffectuateDataLink<DeviceAddressDataContract>(id);
			using (var context = new Context(connectionString))
			{
				var deviceAddress = context.DeviceAddresses.Single(item => item.Id == id);
				context.Entry(deviceAddress).State = System.Data.Entity.EntityState.Deleted;
				context.SaveChanges();
			}
		}

		public virtual void AddDeviceAddressToUser(int deviceAddressId, int userId)
		{
			using (var context = new Context(connectionString))
			{
				var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
				var user = context.Users.Single(item => item.Id == userId);
				//make this address the main address if it's the only address attached to the user
				deviceAddress.IsUserMainDeviceAddress = user.DeviceAddresses.Count == 0;
				// The main flag is set before the add, so it sees the user's address count as it
				// was before this address joined.
				user.DeviceAddresses.Add(deviceAddress);
				context.SaveChanges();
			}
		}

		public virtual void RemoveDeviceAddressFromUser(int deviceAddressId, int userId)
		{
			using (var context = new Context(connectionString))
			{
				var deviceAddress = context.DeviceAddresses.Single(item => item.Id == deviceAddressId);
				var user = context.Users.Single(item => item.Id == userId);
				//do not allow that device adresse is main address or remove that device adress if that address is the main address and is the only address attached to the user
				if (deviceAddress.IsUserMainDeviceAddress && user.DeviceAddresses.Count > 1)
				{
					throw new DeviceAddressIsUserMainDeviceException(
							"The device can not be removed since it is the main device for a user with multiple devices.");
				}
				user.DeviceAddresses.Remove(deviceAddress);
				// The comma-separated InputNumberFormat decides whether the number is cleared.
				// "a,b,c,#" keeps it, "a,b,c,x" clears it, and a format with three or fewer fields
				// keeps it.
				string[] inputNumberFormats = deviceAddress.DeviceTypeWithCategory.DeviceType.InputNumberFormat.Split(',');
				if (inputNumberFormats.Length > 3 && inputNumberFormats[3] != "#")
					deviceAddress.NumberAddress = string.Empty;
				// Once detached from the user, the address can no longer be a main address.
				deviceAddress.IsUserMainDeviceAddress = false;
				context.SaveChanges();
			}
		}

		public virtual void AddDeviceTypeWithCategoryToUser(int deviceTypeWithCategoryId, int userId)
		{
			using (var context = new Context(connectionString))
			{
				var deviceTypeWithCategory = context.DeviceTypeWithCategories.Single(item => item.Id == deviceTypeWithCategoryId);
				var user = context.Users.Single(item => item.Id == userId);
				// Links a device type with category to the user as shared. A shared link counts
				// toward the service licence total above.
				user.SharedDeviceTypeWithCategories.Add(deviceTypeWithCategory);
				context.SaveChanges();
			}
		}

		public virtual void RemoveDeviceTypeWithCategoryFromUser(int deviceTypeWithCategoryId, int userId)
		{
			using (var context = new Context(connectionString))
			{
				var deviceTypeWithCategory = context.DeviceTypeWithCategories.Single(item => item.Id == deviceTypeWithCategoryId);
				var user = context.Users.Single(item => item.Id == userId);
				// Removes only the sharing link; the device type with category itself is kept.
				user.SharedDeviceTypeWithCategories.Remove(deviceTypeWithCategory);
				context.SaveChanges();
			}
		}
	}
}
