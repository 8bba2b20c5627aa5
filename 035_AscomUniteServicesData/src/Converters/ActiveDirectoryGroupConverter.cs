/*
 * Maps ActiveDirectoryGroup entities to and from data contracts. Convert copies scalar fields and
 * casts stored integers to contract enums. It converts the parent ActiveDirectory through
 * ActiveDirectoryConverter and maps each default collection element by element through the
 * matching converter. Populate works the other way for scalar fields only: it turns enums back
 * into integers and leaves Id, the parent directory and every collection on the entity as they
 * were.
 */
using Ascom.Unite.Services.Data.Models;
using Ascom.Unite.Services.DataContracts;
using System;
using System.Linq;

namespace Ascom.Unite.Services.Data.Converters
{
    public static class ActiveDirectoryGroupConverter
    {
        public static ActiveDirectoryGroupDataContract Convert(this ActiveDirectoryGroup activeDirectoryGroupModel)
        {
            // Only this argument is checked here. The parent ActiveDirectory goes to
            // ActiveDirectoryConverter.Convert, which throws ArgumentNullException when it is
            // null, so the group's directory must be present.
            if (activeDirectoryGroupModel == null)
            {
                throw new ArgumentNullException(nameof(activeDirectoryGroupModel));
            }

            // CallIdAttributeContainer and SipIdAttributeContainer are both cast to the same
            // CallIdAttributeContainerDataContract enum, so their stored integers share one
            // numbering.
            var result = new ActiveDirectoryGroupDataContract
            {
                Id = activeDirectoryGroupModel.Id,
                Timestamp = activeDirectoryGroupModel.Timestamp,
                GroupName = activeDirectoryGroupModel.GroupName,
                LastImport = activeDirectoryGroupModel.LastImport,
                ResultDescription = activeDirectoryGroupModel.ResultDescription,
                State = (ActiveDirectoryImportStateDataContract)activeDirectoryGroupModel.State,
                TotalCount = activeDirectoryGroupModel.TotalCount,
                CurrentCount = activeDirectoryGroupModel.CurrentCount,
                CallIdAttributeContainer = (CallIdAttributeContainerDataContract)activeDirectoryGroupModel.CallIdAttributeContainer,
                SipIdAttributeContainer = (CallIdAttributeContainerDataContract)activeDirectoryGroupModel.SipIdAttributeContainer,
                NumericalUserIdAttribute = activeDirectoryGroupModel.NumericalUserIdAttribute,
                PinAttribute = activeDirectoryGroupModel.PinAttribute,
                ActiveDirectory = activeDirectoryGroupModel.ActiveDirectory.Convert(),
                SyncTitleWithActiveDirectory = activeDirectoryGroupModel.SyncTitleWithActiveDirectory,
                SyncThumbnailWithActiveDirectory = activeDirectoryGroupModel.SyncThumbnailWithActiveDirectory
            };

            // Navigation data is mapped after the initializer. A null reference or collection
            // stays null in the contract, while an empty collection becomes an empty list, so null
            // and empty sources give different results.
            result.DefaultDeviceTypeCategory = activeDirectoryGroupModel.DefaultDeviceTypeCategory != null
                ? DeviceTypeWithCategoryConverter.Convert(activeDirectoryGroupModel.DefaultDeviceTypeCategory)
                : null;

            result.DefaultSharedDeviceTypesWithCategory = activeDirectoryGroupModel.DefaultSharedDeviceTypesWithCategory != null
                ? activeDirectoryGroupModel.DefaultSharedDeviceTypesWithCategory.Select(item =>
                    DeviceTypeWithCategoryConverter.Convert(item)).ToList()
                : null;

            result.DefaultOrganizations = activeDirectoryGroupModel.DefaultOrganizations != null
                ? activeDirectoryGroupModel.DefaultOrganizations.Select(item =>
                    OrganizationConverter.Convert(item)).ToList()
                : null;
            result.DefaultAccessRightGroups = activeDirectoryGroupModel.DefaultAccessRightGroups != null
                ? activeDirectoryGroupModel.DefaultAccessRightGroups.Select(item =>
                    AccessRightGroupConverter.Convert(item)).ToList()
                : null;
            // The null-conditional operator keeps the same rule as the ternaries above: a null
            // SettingsGroups yields null, and ToList runs only when a collection exists.
            result.SettingsGroups = activeDirectoryGroupModel.SettingsGroups?.Select(item =>
                    MessagingGroupConverter.Convert(item))
                .ToList();

            return result;
        }

        public static void Populate(this ActiveDirectoryGroup target, ActiveDirectoryGroupDataContract source)
        {
            // Only scalar fields are written. The default organizations, access right groups and
            // device type defaults, SettingsGroups and ActiveDirectory keep their current values
            // on the entity.
            target.Timestamp = source.Timestamp;
            target.GroupName = source.GroupName;
            // Contract enums are stored as their underlying integers, mirroring the casts in
            // Convert so that values round-trip.
            target.CallIdAttributeContainer = (int)source.CallIdAttributeContainer;
            target.SipIdAttributeContainer = (int)source.SipIdAttributeContainer;
            target.NumericalUserIdAttribute = source.NumericalUserIdAttribute;
            target.PinAttribute = source.PinAttribute;
            target.CurrentCount = source.CurrentCount;
            target.TotalCount = source.TotalCount;
            target.LastImport = source.LastImport;
            target.ResultDescription = source.ResultDescription;
            // Import progress fields (counts, LastImport, ResultDescription and State) are also
            // overwritten from the contract, so an outdated contract resets them.
            target.State = (int)source.State;
            target.SyncTitleWithActiveDirectory = source.SyncTitleWithActiveDirectory;
            target.SyncThumbnailWithActiveDirectory = source.SyncThumbnailWithActiveDirectory;
        }
    }
}
