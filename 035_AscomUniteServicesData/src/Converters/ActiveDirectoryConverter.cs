/*
 * Maps the ActiveDirectory entity to and from its data contract through extension methods. Convert
 * builds a new contract and decrypts the stored password bytes with the class's Key and Vector.
 * Populate writes contract values back onto an existing entity and encrypts the password with the
 * same pair, so the password only round-trips while both directions use identical key material.
 * Populate leaves Id, Site and RunningUser on the entity untouched.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.UtilityLibrary.DotNet;
using System;
using System.Security.Principal;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class ActiveDirectoryConverter
    {
        // Placeholder: supply the 256-bit key.
        private static readonly byte[] Key = new byte[32];

        // Placeholder: supply the 128-bit initialization vector.
        private static readonly byte[] Vector = new byte[16];

        public static ActiveDirectoryDataContract Convert(this ActiveDirectory activeDirectoryModel)
        {
            // A null model throws rather than producing an empty contract; the nested Site is
            // handed to its own Convert extension.
            if (activeDirectoryModel == null)
            {
                throw new ArgumentNullException(nameof(activeDirectoryModel));
            }

            // Password is decrypted only when bytes are stored, so a missing password stays null.
            // RunningUser is not read from the model: it is taken from the Windows identity of the
            // process doing the conversion, so it shows the account running at call time. The two
            // enum fields are cast by their underlying number, with no check that the value is
            // defined.
            return new ActiveDirectoryDataContract
            {
                Id = activeDirectoryModel.Id,
                Timestamp = activeDirectoryModel.Timestamp,
                Domain = activeDirectoryModel.Domain,
                DomainContainer = activeDirectoryModel.DomainContainer,
                DomainContextType = activeDirectoryModel.DomainContextType,
                Site = activeDirectoryModel.Site.Convert(),
                Username = activeDirectoryModel.Username,
                Password = activeDirectoryModel.Password != null
                    ? EncryptionHelper.DecryptStringFromBytes(activeDirectoryModel.Password, Key, Vector)
                    : null,
                RunningUser = WindowsIdentity.GetCurrent().Name,
                EnableAutomaticSync = activeDirectoryModel.EnableAutomaticSync,
                EnableOrganizationSetting = activeDirectoryModel.EnableOrganizationSetting,
                EnableAccessRightsSetting = activeDirectoryModel.EnableAccessRightsSetting,
                EnableDeviceTypeSetting = activeDirectoryModel.EnableDeviceTypeSetting,
                EnableSharedDeviceTypesWithCategorySetting = activeDirectoryModel.EnableSharedDeviceTypesWithCategorySetting,
                EnableTitleSetting = activeDirectoryModel.EnableTitleSetting,
                ActiveDirectorySourceKind = (ActiveDirectorySourceKindDataContract)activeDirectoryModel.ActiveDirectorySourceKind,
                EnableInitialSetting = (ActiveDirectoryImportInitialsModeDataContract)activeDirectoryModel.EnableInitialSetting,
                EnableSettingsGroups = activeDirectoryModel.EnableSettingsGroups,
                EnableNumericalUserIdSetting = activeDirectoryModel.EnableNumericalUserIdSetting,
                EnablePinSetting = activeDirectoryModel.EnablePinSetting
            };
        }

        public static void Populate(this ActiveDirectory target, ActiveDirectoryDataContract source)
        {
            // Id, Site and RunningUser are not copied, so the entity keeps its own key and site
            // link.
            target.Timestamp = source.Timestamp;
            target.Domain = source.Domain;
            target.DomainContainer = source.DomainContainer;
            // The contract value passes through the AccountManagement ContextType enum and is
            // stored as its integer. Enum casts keep the underlying number, so a contract value of
            // 2 is stored as 2, with no range check.
            target.DomainContextType = (int)(System.DirectoryServices.AccountManagement.ContextType)source.DomainContextType;
            // Null and empty strings both clear the stored password to null. For example, an empty
            // Password from the contract becomes null here, and Convert later returns null rather
            // than an empty string.
            target.Password = string.IsNullOrEmpty(source.Password) ? null : EncryptionHelper.EncryptStringToBytes(source.Password, Key, Vector);
            target.Username = source.Username;
            target.EnableAutomaticSync = source.EnableAutomaticSync;
            target.EnableOrganizationSetting = source.EnableOrganizationSetting;
            target.EnableAccessRightsSetting = source.EnableAccessRightsSetting;
            target.EnableDeviceTypeSetting = source.EnableDeviceTypeSetting;
            target.EnableSharedDeviceTypesWithCategorySetting = source.EnableSharedDeviceTypesWithCategorySetting;
            target.EnableTitleSetting = source.EnableTitleSetting;
            // These casts rely on the contract and model enums sharing the same numbering.
            target.ActiveDirectorySourceKind = (ActiveDirectorySourceKindEnum)source.ActiveDirectorySourceKind;
            target.EnableInitialSetting = (ActiveDirectoryImportInitialsModeEnum)source.EnableInitialSetting;
            target.EnableSettingsGroups = source.EnableSettingsGroups;
            target.EnableNumericalUserIdSetting = source.EnableNumericalUserIdSetting;
            target.EnablePinSetting = source.EnablePinSetting;
        }
    }
}
