/*
 * Maps a flat query result row for a sync user into SyncActiveDirectoryUserDataContract. The row
 * carries integer flags and at most one id per relation. The converter turns each flag into a bool
 * by comparing it with 1, and it wraps each present id in a one-element list. The contract ends up
 * with the same list shape as one built from the entity, plus ActiveDirectoryGroupId and the
 * already-exists flags.
 */
using System;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class SyncActiveDirectoryUserQueryResultConverter
    {
        /// <summary>
        /// Throws ArgumentNullException on a null row. Otherwise every field is set directly, with
        /// no blank-to-null normalisation.
        /// </summary>
        public static SyncActiveDirectoryUserDataContract Convert(this Models.SyncActiveDirectoryUserQueryResult syncAdUser)
        {
            if (syncAdUser == null)
            {
                throw new ArgumentNullException(nameof(syncAdUser));
            }

            var syncActiveDirectoryUserSyncActiveDirectoryUserDataContract = new SyncActiveDirectoryUserDataContract();

            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Id = syncAdUser.Id;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SidAd = syncAdUser.SidAd;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.UserName = syncAdUser.UserName;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.ActiveDirectoryGroupId = syncAdUser.ActiveDirectoryGroupId;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.CallId = syncAdUser.CallId;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.NumberAddress = syncAdUser.NumberAddress;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.EmployeeId = syncAdUser.EmployeeId;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Email = syncAdUser.Email;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.FirstName = syncAdUser.FirstName;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.MiddleName = syncAdUser.MiddleName;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.LastName = syncAdUser.LastName;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Initials = syncAdUser.Initials;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Title = syncAdUser.Title;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.PasswordHash = syncAdUser.PasswordHash;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.PasswordSalt = syncAdUser.PasswordSalt;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Status = (SyncActiveDirectoryUserImportStateDataContract)syncAdUser.Status;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.StatusDescription = syncAdUser.StatusDescription;
            // The already-exists checks arrive as integers, and only exactly 1 counts as true, so
            // 0, 2 or any other value maps to false.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.UsernameAlreadyExistInDatabase =
                syncAdUser.UsernameAlreadyExistInDatabase == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SidAlreadyExistInDatabase = syncAdUser.SidAlreadyExistInDatabase == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DeviceWithCallIdAlreadyExistInDatabase = syncAdUser.DeviceWithCallIdAlreadyExistInDatabase == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SecondaryDeviceWithCallIdAlreadyExistInDatabase = syncAdUser.SecondaryDeviceWithCallIdAlreadyExistInDatabase == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.UserWithCallIdAlreadyExistInDatabase = syncAdUser.UserWithCallIdAlreadyExistInDatabase == 1;
            // HasImage comes from the row's flag. No thumbnail is copied into the contract by this
            // method.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.HasImage = syncAdUser.HasImage == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.LastImport = syncAdUser.LastImport;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SipId = syncAdUser.SipId;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.NumericalUserId = syncAdUser.NumericalUserId;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.NumericalUserIdAlreadyExistInDatabase = syncAdUser.NumericalUserIdAlreadyExistInDatabase == 1;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SipPassword = syncAdUser.SipPassword;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.Pin = syncAdUser.Pin;
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SecondaryNumberAddress = syncAdUser.SecondaryNumberAddress;

            // Device type ids are assigned only when present, and otherwise the contract keeps its
            // default.
            if (syncAdUser.DeviceTypeWithCategoryId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DeviceTypeWithCategoryId = syncAdUser.DeviceTypeWithCategoryId;
            }

            if (syncAdUser.SecondaryDeviceTypeWithCategoryId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SecondaryDeviceTypeWithCategoryId = syncAdUser.SecondaryDeviceTypeWithCategoryId;
            }

            // Each relation yields a list with zero or one id. For example, OrganizationId 7 gives
            // DefaultOrganizationIds [7], and null gives an empty list.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultOrganizationIds = new System.Collections.Generic.List<int>();
            if (syncAdUser.OrganizationId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultOrganizationIds.Add(
                    syncAdUser.OrganizationId.Value);
            }

            // AccessRightGroupId is unwrapped with Value after the null check, giving a Guid list
            // like the entity converter's.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.AccessRightGroups = new System.Collections.Generic.List<Guid>();
            if (syncAdUser.AccessRightGroupId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.AccessRightGroups.Add(
                    syncAdUser.AccessRightGroupId.Value);
            }

            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SettingsGroups = new System.Collections.Generic.List<int>();
            if (syncAdUser.SettingsGroupId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SettingsGroups.Add(
                    syncAdUser.SettingsGroupId.Value);
            }

            // AdGroupId fills ActiveDirectoryGroups, which is separate from the
            // ActiveDirectoryGroupId copied earlier.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.ActiveDirectoryGroups = new System.Collections.Generic.List<int>();
            if (syncAdUser.AdGroupId != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.ActiveDirectoryGroups.Add(
                    syncAdUser.AdGroupId.Value);
            }

            // The shared device type id follows the same zero-or-one pattern, although its row
            // property lacks the Id suffix.
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultSharedDeviceTypeWithCategoryIds = new System.Collections.Generic.List<int>();
            if (syncAdUser.DefaultSharedDeviceTypeWithCategory != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultSharedDeviceTypeWithCategoryIds.Add(
                    syncAdUser.DefaultSharedDeviceTypeWithCategory.Value);
            }

            return syncActiveDirectoryUserSyncActiveDirectoryUserDataContract;
        }
    }
}
