/*
 * Copies sync user records between the Models.SyncActiveDirectoryUser entity and
 * SyncActiveDirectoryUserDataContract. Convert flattens the entity's navigation objects to single
 * ids and id lists, and it creates all five list properties, so callers get empty lists rather
 * than null. Populate works the other way on an existing entity: it turns blank strings into null,
 * copies credentials and status, and lets two flags decide whether Title and Thumbnail are
 * written. Id, device types and group memberships on the entity are left untouched by Populate.
 */
using System;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class SyncActiveDirectoryUserConverter
    {
        public static SyncActiveDirectoryUserDataContract Convert(this Models.SyncActiveDirectoryUser syncAdUser)
        {
            if (syncAdUser == null)
            {
                throw new ArgumentNullException(nameof(syncAdUser));
            }

            // HasImage is derived from whether a thumbnail is stored. Status is cast between the
            // two enum types by numeric value, so both enums have to keep matching numbers for
            // each state.
            var syncActiveDirectoryUserSyncActiveDirectoryUserDataContract = new SyncActiveDirectoryUserDataContract
            {
                Id = syncAdUser.Id,
                SidAd = syncAdUser.SidAd,
                UserName = syncAdUser.UserName,
                CallId = syncAdUser.CallId,
                NumberAddress = syncAdUser.NumberAddress,
                EmployeeId = syncAdUser.EmployeeId,
                Email = syncAdUser.Email,
                FirstName = syncAdUser.FirstName,
                MiddleName = syncAdUser.MiddleName,
                LastName = syncAdUser.LastName,
                Initials = syncAdUser.Initials,
                Title = syncAdUser.Title,
                PasswordHash = syncAdUser.PasswordHash,
                PasswordSalt = syncAdUser.PasswordSalt,
                Status = (SyncActiveDirectoryUserImportStateDataContract) syncAdUser.Status,
                StatusDescription = syncAdUser.StatusDescription,
                Thumbnail = syncAdUser.Thumbnail,
                HasImage = syncAdUser.Thumbnail != null,
                LastImport = syncAdUser.LastImport,
                SipId = syncAdUser.SipId,
                NumericalUserId = syncAdUser.NumericalUserId,
                SipPassword = syncAdUser.SipPassword,
                Pin = syncAdUser.Pin,
                SecondaryNumberAddress = syncAdUser.SecondaryNumberAddress
            };

            // When the entity has no primary device type, the contract's DeviceTypeWithCategoryId
            // keeps its default.
            if (syncAdUser.DeviceTypeWithCategory != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DeviceTypeWithCategoryId =
                    syncAdUser.DeviceTypeWithCategory.Id;
            }

            // The same rule applies to the secondary device type.
            if (syncAdUser.SecondaryDeviceTypeWithCategory != null)
            {
                syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SecondaryDeviceTypeWithCategoryId =
                    syncAdUser.SecondaryDeviceTypeWithCategory.Id;
            }

            // prepare list of device types for insert
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultSharedDeviceTypeWithCategoryIds = new System.Collections.Generic.List<int>();
            // Shared device type entities are reduced to their ids. A null collection leaves the
            // empty list created above.
            if (syncAdUser.SharedDeviceTypesWithCategory != null)
            {
                foreach (var deviceTypeWithCategory in syncAdUser.SharedDeviceTypesWithCategory)
                {
                    syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultSharedDeviceTypeWithCategoryIds
                        .Add(deviceTypeWithCategory.Id);
                }
            }

            // prepare list of organizations for insert
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultOrganizationIds = new System.Collections.Generic.List<int>();
            if (syncAdUser.Organizations != null)
            {
                foreach (var organization in syncAdUser.Organizations)
                {
                    syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.DefaultOrganizationIds.Add(
                        organization.Id);
                }
            }

            // prepare list of access right groups for insert
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.AccessRightGroups = new System.Collections.Generic.List<Guid>();
            // Access right group ids are Guid values, unlike the int ids in the other lists.
            if (syncAdUser.AccessRightGroups != null)
            {
                foreach (var accessRights in syncAdUser.AccessRightGroups)
                {
                    syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.AccessRightGroups.Add(
                        accessRights.Id);
                } 
            }

            // prepare list of settings groups for insert
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SettingsGroups = new System.Collections.Generic.List<int>();
            if (syncAdUser.SettingsGroups != null)
            {
                foreach (var settingsGroup in syncAdUser.SettingsGroups)
                {
                    syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.SettingsGroups.Add(
                        settingsGroup.Id);
                }
            }

            // prepare list of ad groups for insert
            syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.ActiveDirectoryGroups = new System.Collections.Generic.List<int>();
            if (syncAdUser.ActiveDirectoryGroups != null)
            {
                foreach (var adGroup in syncAdUser.ActiveDirectoryGroups)
                {
                    syncActiveDirectoryUserSyncActiveDirectoryUserDataContract.ActiveDirectoryGroups.Add(
                        adGroup.Id);
                }
            }

            return syncActiveDirectoryUserSyncActiveDirectoryUserDataContract;
        }
        
        /// <summary>
        /// Writes the contract's scalar values into an existing entity. Id, HasImage, device types,
        /// organizations and groups are not set here. The saveTitle and saveThumbnail flags decide
        /// whether those two fields are written at all.
        /// </summary>
        public static void Populate(this Models.SyncActiveDirectoryUser target, SyncActiveDirectoryUserDataContract source, bool saveThumbnail, bool saveTitle)
        {
            // Empty or whitespace-only strings become null, so a UserName of "  " is stored as
            // null and blank contract fields clear the column instead of storing blanks.
            target.SidAd = string.IsNullOrWhiteSpace(source.SidAd) ? null : source.SidAd;
            target.UserName = string.IsNullOrWhiteSpace(source.UserName) ? null : source.UserName;
            target.CallId = string.IsNullOrWhiteSpace(source.CallId) ? null : source.CallId;
            target.NumberAddress = string.IsNullOrWhiteSpace(source.NumberAddress) ? null : source.NumberAddress;
            target.LastImport = source.LastImport;
            target.EmployeeId = string.IsNullOrWhiteSpace(source.EmployeeId) ? null : source.EmployeeId;
            target.Email = string.IsNullOrWhiteSpace(source.Email) ? null : source.Email;
            target.FirstName = string.IsNullOrWhiteSpace(source.FirstName) ? null : source.FirstName;
            target.MiddleName = string.IsNullOrWhiteSpace(source.MiddleName) ? null : source.MiddleName;
            target.LastName = string.IsNullOrWhiteSpace(source.LastName) ? null : source.LastName;
            target.Initials = string.IsNullOrWhiteSpace(source.Initials) ? null : source.Initials;
            // When saveTitle is false, the entity keeps its current Title even if the contract's
            // differs.
            if (saveTitle)
            {
                target.Title = string.IsNullOrWhiteSpace(source.Title) ? null : source.Title;
            }

            // Hash, salt, status and StatusDescription are copied as given, without the
            // blank-to-null rule, so an empty string stays empty.
            target.PasswordHash = source.PasswordHash;
            target.PasswordSalt = source.PasswordSalt;
            // The enum goes back to its int value, which is the reverse of the cast in Convert.
            target.Status = (int) source.Status;
            target.StatusDescription = source.StatusDescription;
            // A thumbnail is written only when requested and when the entity has none yet, so an
            // existing thumbnail is never replaced here.
            if (saveThumbnail && target.Thumbnail == null)
            {
                target.Thumbnail = source.Thumbnail;
            }

            // The SIP fields and NumericalUserId are copied without blank-to-null normalisation.
            target.SipId = source.SipId;
            target.NumericalUserId = source.NumericalUserId;
            target.SipPassword = source.SipPassword;
            // Pin and SecondaryNumberAddress get the blank-to-null rule again.
            target.Pin = string.IsNullOrWhiteSpace(source.Pin) ? null : source.Pin;
            target.SecondaryNumberAddress = string.IsNullOrWhiteSpace(source.SecondaryNumberAddress) ? null : source.SecondaryNumberAddress;
        }
    }
}
