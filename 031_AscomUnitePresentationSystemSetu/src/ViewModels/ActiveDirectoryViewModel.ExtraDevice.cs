/*
 * Handles adding extra devices to the group selected for configuration. The setters for the
 * selected extra device type and call id mapping make AddExtraDeviceCommand re-evaluate.
 * AddExtraDevice appends an extra device model built from these two values and resets the type
 * selection. ExtraDeviceTypeCollision compares the candidate's category with the main device and
 * with the group's existing extra devices, and reports the outcome through NewExtraNumberWarning,
 * NewExtraNumberIsValid and its return value.
 */
#nullable disable

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System.Linq;
    using System.Resources;

    using Ascom.Unite.Presentation.Common.ViewModels;
    using Ascom.Unite.Presentation.Facades.Commands;
    using Ascom.Unite.Presentation.Facades.Extensions;
    using Ascom.Unite.Presentation.Facades.Misc;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.Presentation.Facades.Presenters.AddEdit;
    using Ascom.Unite.Presentation.Facades.Presenters.List;
    using Ascom.Unite.Presentation.Facades.ViewModels;
    using Ascom.Unite.Presentation.SystemSetup.Misc;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Services.DataContracts.ServiceFaults;

    using Prism.Commands;
    using Prism.Regions;

    using CommonResources = Ascom.Unite.Presentation.Common.Resources;
    using Resources = Ascom.Unite.Presentation.SystemSetup.Resources;

    /// <summary>
    /// Represents the Active Directory ViewModel.
    /// </summary>
    public partial class ActiveDirectoryViewModel : SearchViewModel<SyncActiveDirectoryUserUiModel, InvalidPagingServiceFault>, INavigationAware
    {
        private bool ExtraDeviceTypeCollision()
        {
            // The flag is reset on every call, so an earlier collision is cleared before
            // rechecking; the warning text is written only when a collision is found.
            NewExtraNumberIsValid = true;

            // Only a candidate sharing the main device's call id mapping can collide; any other
            // mapping returns no collision before any category is inspected.
            if (ExtraDeviceCallIdMapping != mainDeviceCallIdMapping)
            {
                return false;
            }

            // Finds the candidate's device type by the selected Id; the entry's Value carries the
            // Category used in every comparison below.
            var extraDevice = DeviceTypesWithCategory.FirstOrDefault(item => item.Key == selectedExtraDeviceTypeWithCategory.Id).Value;
            // A missing category on either side means the two cannot be compared, so no collision
            // is reported.
            if (extraDevice.Category == null || mainDeviceTypeWithCategory.Category == null)
            {
                return false;
            }

            if (extraDevice.Category.Service == mainDeviceTypeWithCategory.Category.Service)
            {
                // A collision needs equal Service, ServiceExtension and Module Id, with a null
                // extension treated as empty. For example, the same service with extensions null
                // and "" and module ids 3 and 3 collide, but module ids 3 and 4 do not.
                if ((extraDevice.Category.ServiceExtension ?? string.Empty) == (mainDeviceTypeWithCategory.Category.ServiceExtension ?? string.Empty)
                 && extraDevice.Category.Module.Id == mainDeviceTypeWithCategory.Category.Module.Id)
                {
                    NewExtraNumberWarning = this.resourceManager.GetStringSafe("ActiveDirectory.ExtraNumberCollidesWithMainDeviceWarning");
                    NewExtraNumberIsValid = false;

                    return true;
                }
            }

            foreach (var existingExtraDevice in selectedGroupForConfiguration.ExtraDevices)
            {
                // Existing extra devices are compared the same way as the main device, but one
                // without a category is skipped rather than ending the check.
                var deviceType = DeviceTypesWithCategory.FirstOrDefault(item => item.Key == existingExtraDevice.DeviceTypeWithCategory.Id).Value;
                if (deviceType.Category == null)
                {
                    continue;
                }

                if (extraDevice.Category.Service == deviceType.Category.Service)
                {
                    if ((extraDevice.Category.ServiceExtension ?? string.Empty) == (deviceType.Category.ServiceExtension ?? string.Empty)
                     && extraDevice.Category.Module.Id == deviceType.Category.Module.Id)
                    {
                        NewExtraNumberWarning = this.resourceManager.GetStringSafe("ActiveDirectory.ExtraNumberCollidesWithExtraDeviceWarning");
                        NewExtraNumberIsValid = false;

                        return true;
                    }
                }

                // A new extra device on a module other than the main device's module is also
                // reported as a collision, whether or not its service matches.
                if (extraDevice.Category.Module.Id != mainDeviceModuleId)
                {
                    NewExtraNumberWarning = this.resourceManager.GetStringSafe("ActiveDirectory.ExtraNumberCollidesWithExtraDeviceWarning");
                    NewExtraNumberIsValid = false;

                    return true;
                }
            }

            // Also reached when the group has no extra devices, because the module check runs only
            // inside the loop.
            return false;
        }
        private void AddExtraDevice()
        {
            // With no group selected, nothing is added, but the type selection below is still
            // reset. The integer mapping is cast to CallIdAttributeContainerModel.
            this.selectedGroupForConfiguration?.ExtraDevices.Add(new ActiveDirectoryGroupExtraDeviceModel
            {
                CallIdAttributeContainer = (CallIdAttributeContainerModel)ExtraDeviceCallIdMapping,
                DeviceTypeWithCategory = this.SelectedExtraDeviceTypeWithCategory,
            });

            // First throws if existingPersonalDeviceTypesWithCategory is empty.
            SelectedExtraDeviceTypeWithCategory = this.existingPersonalDeviceTypesWithCategory.First();
        }
        /// <summary>
        /// Gets or sets the selected device type with category for the extra device.
        /// </summary>
        public DeviceTypeWithCategoryModel SelectedExtraDeviceTypeWithCategory
        {
            get
            {
                return this.selectedExtraDeviceTypeWithCategory;
            }

            set
            {
                this.SetProperty(ref this.selectedExtraDeviceTypeWithCategory, value);
                // Makes AddExtraDeviceCommand re-query whether adding is allowed after the type
                // changes.
                this.AddExtraDeviceCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the call id mapping of the extra device.
        /// </summary>
        public int ExtraDeviceCallIdMapping
        {
            get
            {
                return this.extraDeviceCallIdMapping;
            }

            set
            {
                this.SetProperty(ref this.extraDeviceCallIdMapping, value);
                this.AddExtraDeviceCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the new extra number warning.
        /// </summary>
        public string NewExtraNumberWarning
        {
            get
            {
                return this.newExtraNumberWarning;
            }

            set
            {
                this.SetProperty(ref this.newExtraNumberWarning, value);
            }
        }

        /// <summary>
        /// Gets or sets the new extra number is valid.
        /// </summary>
        public bool NewExtraNumberIsValid
        {
            get
            {
                return this.newExtraNumberIsValid;
            }

            set
            {
                this.SetProperty(ref this.newExtraNumberIsValid, value);
            }
        }
    }
}
