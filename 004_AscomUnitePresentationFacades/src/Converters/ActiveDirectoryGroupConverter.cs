/*
 * Converts Active Directory group settings between data contract and model, and copies one model
 * onto another. Both Convert directions let the shared Mapper configuration map the flat
 * properties first. Then, for each of four nested collections that is present on the source, they
 * replace the mapped collection with a fresh one whose elements are converted one by one. The
 * Project overloads copy a whole model with Mapper.Map, one of them bracketed by a protect
 * callback, while Populate assigns a fixed list of properties by hand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AutoMapper;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Presentation.Facades.Converters
{
    /// <summary>
    /// Defines the <see cref="ActiveDirectoryGroupConverter" />.
    /// </summary>
    public static class ActiveDirectoryGroupConverter
    {
        /// <summary>
        /// Initializes static members of the <see cref="ActiveDirectoryGroupConverter"/> class.
        /// </summary>
        static ActiveDirectoryGroupConverter()
        {
            // C# runs a static constructor once, before the first call to any method of the class,
            // so MapperInitializer.Initialize has run before Mapper is used here.
            MapperInitializer.Initialize();
        }

        /// <summary>
        /// Calls protect with true before copying and with false afterwards; the finally block
        /// makes the false call happen even when the mapping throws.
        /// </summary>
        public static void Project(this ActiveDirectoryGroupModel source, ActiveDirectoryGroupModel target, Action<bool> protect)
        {
            protect(true);
            try
            {
                source.Project(target);
            }
            finally
            {
                protect(false);
            }
        }

        /// <summary>
        /// Maps onto the existing target instance instead of creating a new object, so references
        /// already held to target keep seeing the copied values.
        /// </summary>
        public static void Project(this ActiveDirectoryGroupModel source, ActiveDirectoryGroupModel target)
        {
            Mapper.Map(source, target);
        }

        /// <summary>
        /// Convert dataContract object into model object.
        /// </summary>
        /// <param name="dataContract">The dataContract.</param>
        /// <returns>The <see cref="ActiveDirectoryGroupModel"/>.</returns>
        public static ActiveDirectoryGroupModel Convert(this ActiveDirectoryGroupDataContract dataContract)
        {
            // dataContract must not be null, because the collection checks below read its
            // properties directly.
            var result = Mapper.Map<ActiveDirectoryGroupModel>(dataContract);
            // When a source collection is null, the value produced by the Mapper stays as it is;
            // otherwise it is replaced. For example, two DefaultOrganizations in the contract give
            // a new Collection holding two converted OrganizationModel items.
            if (dataContract.DefaultOrganizations != null)
            {
                result.DefaultOrganizations = new Collection<OrganizationModel>();
                foreach (var defaultOrganization in dataContract.DefaultOrganizations)
                {
                    result.DefaultOrganizations.Add(defaultOrganization.Convert());
                }
            }
            // The contract's DefaultAccessRightGroups fills the model's DefaultAccessRightsGroups;
            // the two property names differ by one letter.
            if (dataContract.DefaultAccessRightGroups != null)
            {
                result.DefaultAccessRightsGroups = new Collection<AccessRightGroupModel>();
                foreach (var defaultGroup in dataContract.DefaultAccessRightGroups)
                {
                    result.DefaultAccessRightsGroups.Add(defaultGroup.Convert());
                }
            }
            // The contract's DefaultSharedDeviceTypesWithCategory fills the model's
            // DefaultSharedDeviceTypeWithCategories, again with differing names.
            if (dataContract.DefaultSharedDeviceTypesWithCategory != null)
            {
                result.DefaultSharedDeviceTypeWithCategories = new Collection<DeviceTypeWithCategoryModel>();
                foreach (var deviceTypeWithCategory in dataContract.DefaultSharedDeviceTypesWithCategory)
                {
                    result.DefaultSharedDeviceTypeWithCategories.Add(deviceTypeWithCategory.Convert());
                }
            }
            // Settings groups arrive as messaging group contracts and become MessagingGroupModel
            // items.
            if (dataContract.SettingsGroups != null)
            {
                result.SettingsGroups = new Collection<MessagingGroupModel>();
                foreach (var settingsGroup in dataContract.SettingsGroups)
                {
                    result.SettingsGroups.Add(settingsGroup.Convert());
                }
            }
            return result;
        }

        /// <summary>
        /// Convert model object into data contract object.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActiveDirectoryGroupDataContract"/>.</returns>
        public static ActiveDirectoryGroupDataContract Convert(this ActiveDirectoryGroupModel model)
        {
            // Mirrors the contract-to-model conversion; model must not be null for the same
            // reason.
            var result = Mapper.Map<ActiveDirectoryGroupDataContract>(model);
            if (model.DefaultOrganizations != null)
            {
                // Organizations go into a Collection, while the other three collections below are
                // built as List instances.
                result.DefaultOrganizations = new Collection<OrganizationDataContract>();
                foreach (var defaultOrganization in model.DefaultOrganizations)
                {
                    result.DefaultOrganizations.Add(defaultOrganization.Convert());
                }
            }
            if (model.DefaultAccessRightsGroups != null)
            {
                result.DefaultAccessRightGroups = new List<AccessRightGroupDataContract>();
                foreach (var defaultGroup in model.DefaultAccessRightsGroups)
                {
                    result.DefaultAccessRightGroups.Add(defaultGroup.Convert());
                }
            }
            if (model.DefaultSharedDeviceTypeWithCategories != null)
            {
                result.DefaultSharedDeviceTypesWithCategory = new List<DeviceTypeWithCategoryDataContract>();
                foreach (var deviceTypeWithCategory in model.DefaultSharedDeviceTypeWithCategories)
                {
                    result.DefaultSharedDeviceTypesWithCategory.Add(deviceTypeWithCategory.Convert());
                }
            }
            if (model.SettingsGroups != null)
            {
                result.SettingsGroups = new List<MessagingGroupDataContract>();
                foreach (var settingsGroup in model.SettingsGroups)
                {
                    result.SettingsGroups.Add(settingsGroup.Convert());
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns each listed property from source to target. The four default and settings
        /// collections are assigned by reference, so afterwards target and source share the same
        /// collection instances and a change to one shows in both.
        /// </summary>
        public static void Populate(this ActiveDirectoryGroupModel target, ActiveDirectoryGroupModel source)
        {
            target.CallIdAttributeContainer = source.CallIdAttributeContainer;
            target.CurrentCount = source.CurrentCount;
            target.DefaultDeviceTypeCategory = source.DefaultDeviceTypeCategory;
            target.DefaultSharedDeviceTypeWithCategories = source.DefaultSharedDeviceTypeWithCategories;
            target.SyncTitleWithActiveDirectory = source.SyncTitleWithActiveDirectory;
            target.SyncThumbnailWithActiveDirectory = source.SyncThumbnailWithActiveDirectory;
            target.SyncSettingsGroupsWithActiveDirectory = source.SyncSettingsGroupsWithActiveDirectory;
            target.SettingsGroups = source.SettingsGroups;
            target.DefaultOrganizations = source.DefaultOrganizations;
            target.DefaultAccessRightsGroups = source.DefaultAccessRightsGroups;
            target.GroupName = source.GroupName;
            target.LastImport = source.LastImport;
            target.ResultDescription = source.ResultDescription;
            target.State = source.State;
            target.TotalCount = source.TotalCount;
            target.SipIdAttributeContainer = source.SipIdAttributeContainer;
            target.NumericalUserIdAttribute = source.NumericalUserIdAttribute;
            target.PinAttribute = source.PinAttribute;
            target.ExtraDevices = source.ExtraDevices;
        }        
    }
}
