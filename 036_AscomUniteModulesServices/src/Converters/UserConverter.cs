/*
 * Converts users between the module contract, whose details sit inside a nested UniteCmUser, and
 * the flat service user contract. It also builds sync contracts for module users and for directory
 * users. Password and pin hashes pass through unchanged. The module sync paths label the hash
 * Argon2 and take the salt from its first two characters, and Populate updates an existing sync
 * contract along the same lines as ConvertSync.
 */
#pragma warning disable 1591

namespace Ascom.Unite.Modules.Services.Converters
{
	using System;
    using System.Linq;

	using Ascom.Unite.Modules.Services.DataContracts;
	using Ascom.Unite.Services.DataContracts;

	public static class UserConverter
	{
		#region Public Methods and Operators

		public static Ascom.Unite.Services.DataContracts.UserDataContract Convert(
			this DataContracts.UserDataContract user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			// UniteCmUser must be set. The module Password and Pin go to PasswordHash2 and
			// PinHash, and LoginId becomes UserName.
			return new Ascom.Unite.Services.DataContracts.UserDataContract
				   {
				       UusId = user.UniteCmUser.Id, 
				       FirstName = user.UniteCmUser.FirstName, 
				       LastName = user.UniteCmUser.LastName, 
				       CallId = user.UniteCmUser.CallId, 
				       UserName = user.UniteCmUser.LoginId, 
				       Title = user.UniteCmUser.Title, 
				       PasswordHash2 = user.UniteCmUser.Password, 
				       PinHash = user.UniteCmUser.Pin, 
				       SipId = user.UniteCmUser.SipId, 
				       SipPassword = user.UniteCmUser.SipPassword
				   };
		}

		public static DataContracts.UserDataContract Convert(this Ascom.Unite.Services.DataContracts.UserDataContract user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			// Builds the nested UniteCmUser. Password and pin values are not copied in this
			// direction, so the result carries neither.
			return new DataContracts.UserDataContract()
				   {
				       UniteCmUser =
				           new UniteCmUserDataContract()
				           {
				               Id = user.UusId, 
				               FirstName = user.FirstName, 
				               LastName = user.LastName, 
				               CallId = user.CallId, 
				               LoginId = user.UserName, 
				               Title = user.Title, 
				               SipId = user.SipId, 
				               SipPassword = user.SipPassword
				           }
				   };
		}

		public static SyncUserDataContract ConvertSync(this DataContracts.UserDataContract user)
		{
			// There is no null guard, so a null user or UniteCmUser throws NullReferenceException.
			// Devices are converted lazily: each device's ConvertSync runs only when SyncDevices
			// is enumerated, and no devices gives an empty sequence. The salt is the first two
			// characters of a password longer than two, so "abcdef" gives "ab". A null or
			// two-character password gives an empty salt.
			return new SyncUserDataContract()
				   {
				       ModuleUserId = user.UniteCmUser.Id, 
				       FirstName = user.UniteCmUser.FirstName, 
				       LastName = user.UniteCmUser.LastName, 
				       CallId = user.UniteCmUser.CallId, 
				       UserName = user.UniteCmUser.LoginId, 
				       Title = user.UniteCmUser.Title, 
				       MainDeviceCallId = user.UniteCmUser.MainDeviceCallId, 
				       SyncDevices =
				           user.UniteCmUser.Devices != null
				               ? user.UniteCmUser.Devices.Select(item => item.ConvertSync())
				               : Enumerable.Empty<SyncDeviceDataContract>(), 
				       Password = user.UniteCmUser.Password, 
				       PasswordHashKind = PasswordHashKind.Argon2, 
				       PasswordSalt =
				           user.UniteCmUser.Password != null && user.UniteCmUser.Password.Length > 2
				               ? user.UniteCmUser.Password.Substring(0, 2)
				               : string.Empty, 
				       Pin = user.UniteCmUser.Pin, 
				       SipUserId = user.UniteCmUser.SipId, 
				       SipPassword = user.UniteCmUser.SipPassword, 
				       SharedServices = user.UniteCmUser.SharedServices,
					   NumericalUserId = user.UniteCmUser.NumericalUserId
				   };
		}

		public static SyncActiveDirectoryUserDataContract ConvertActiveDirectorySync(
			this Ascom.Unite.Services.DataContracts.UserDataContract user)
		{
			// DeviceTypeWithCategoryId is 0 when there is no main device address. The secondary
			// number and device type come from the first address not flagged as main, and both are
			// null when there is none. Organizations and DeviceAddresses are enumerated directly,
			// so both must be non-null. Any address used must have its DeviceTypeWithCategory set.
			return new SyncActiveDirectoryUserDataContract
				   {
				       FirstName = user.FirstName, 
				       LastName = user.LastName, 
				       MiddleName = user.MiddleName, 
				       Initials = user.Initials, 
				       UserName = user.UserName, 
				       CallId = user.CallId, 
				       NumberAddress = user.MainDeviceAddress == null ? null : user.MainDeviceAddress.NumberAddress,
				       EmployeeId = user.EmployeeId,
				       Title = user.CompetenceTitle == null ? null : user.CompetenceTitle.Name,
				       DeviceTypeWithCategoryId = user.MainDeviceAddress == null
				                                      ? 0
				                                      : user.MainDeviceAddress.DeviceTypeWithCategory.Id,
				       DefaultOrganizationIds = user.Organizations.ToList(),
					   SipId = user.SipId,
					   NumericalUserId = user.NumericalUserId,
					   SipPassword = user.SipPassword,
					   Pin = user.Pin,
					   SecondaryNumberAddress = 
							user.DeviceAddresses.FirstOrDefault(
								dev => !dev.IsUserMainDeviceAddress)?.NumberAddress,
						SecondaryDeviceTypeWithCategoryId = 
							user.DeviceAddresses.FirstOrDefault(
								dev => !dev.IsUserMainDeviceAddress)?.DeviceTypeWithCategory.Id
				   };
		}

		/// <summary>
		/// Overwrites the target's user fields but, unlike ConvertSync, leaves SyncDevices and
		/// SharedServices as they were.
		/// </summary>
		public static void Populate(
			this SyncUserDataContract target, DataContracts.UserDataContract source)
		{
			target.CallId = source.UniteCmUser.CallId;
			target.FirstName = source.UniteCmUser.FirstName;
			target.LastName = source.UniteCmUser.LastName;
			target.ModuleUserId = source.UniteCmUser.Id;
			target.Title = source.UniteCmUser.Title;
			target.UserName = source.UniteCmUser.LoginId;
			target.MainDeviceCallId = source.UniteCmUser.MainDeviceCallId;
			target.Password = source.UniteCmUser.Password;
			target.PasswordHashKind = PasswordHashKind.Argon2;
			target.Pin = source.UniteCmUser.Pin;
			target.SipUserId = source.UniteCmUser.SipId;
			target.SipPassword = source.UniteCmUser.SipPassword;
			target.NumericalUserId = source.UniteCmUser.NumericalUserId;
			// A null password, or one of two characters or fewer, leaves the target's existing
			// PasswordSalt in place instead of clearing it.
			if (source.UniteCmUser.Password != null && source.UniteCmUser.Password.Length > 2)
			{
				target.PasswordSalt = source.UniteCmUser.Password.Substring(0, 2);
			}
		}

		#endregion
	}
}
