/*
 * Handles the badge and device-number part of a user's details screen: adding RTLS badges, loading
 * badge, device type and device address lists, and checking whether a new number can be added.
 * Every service call goes through a facade and continues on the UI synchronization context, so the
 * bound collections and properties are only changed on the UI thread. RefreshDeviceAddresses fills
 * deviceAddressesFull and deviceAddresses, and SetDeviceType then reads deviceAddressesFull to
 * pick a device type. GetDeviceTypeEnum and CanAdd read the current item of
 * deviceTypeWithCategoryViewSource. Edits to listed device addresses are saved back through
 * UpdateDeviceAddress, which uses two flags to avoid reacting to its own changes.
 */
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Converters;
using Ascom.Unite.Presentation.Users.Events;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Text.RegularExpressions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        /// <summary>
        /// Adds a new badge assigned to the user
        /// </summary>
        private void AddBadgeWithUser()
        {
            // The busy flag is cleared by the last continuation below, which runs however the send
            // ends.
            IsBusyAddingDeviceOrCallId = true;
            var command = new AddRtlsBadgeCommand
            {
                BadgeId = rtlsBadgeInput,
                BadgeType = selectedBadgeType.Id,
                UserId = Model.Id,
                SiteId = Model.Site.Id
            };
            // A transport exception goes to HandleModuleServiceFault, and the first continuation
            // then returns at once. A fault the service reports instead comes back in task.Result
            // and is handled in the branch below.
            CommandFacade.Instance.SendCommand(command, exception => HandleModuleServiceFault(nameof(BadgeServiceFault), exception, nameof(AddRtlsBadgeWithUser)))
                         .ContinueWith(task =>
                         {
                             if (task.IsFaulted) return;
                             if (task.Result.IsFaulted)
                             {
                                 // Two fault types get their own warning shown under the badge
                                 // fault key. Any other service fault is passed to the user
                                 // facade's general handler.
                                 if (task.Result.ServiceFault is UserAlreadyHasBadgeServiceFault userAlreadyHasBadgeServiceFault)
                                     UserAlreadyHasBadgeFault(userAlreadyHasBadgeServiceFault);
                                 else if (task.Result.ServiceFault is ItemNotUniqueServiceFault)
                                     ServiceFaultInfoHandler.AddFault(nameof(BadgeServiceFault),
                                                                      new ServiceFaultInfo(ServiceFaultKind.Warning, $"{rtlsBadgeInput} {selectedBadgeType.Text} already exists." + Environment.NewLine + "No badge was added."));
                                 else
                                     UserFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, nameof(AddRtlsBadgeWithUser));
                                 return;
                             }
                             // On success any earlier badge warning is removed, and the badge is
                             // added to the local list from the returned Id and TimeStamp, so the
                             // list is not fetched again.
                             ServiceFaultInfoHandler.RemoveFault(nameof(BadgeServiceFault));
                             var result = task.Result;
                             userRtlsBadges.Add(new RtlsBadgeModel { Id = result.Id, Timestamp = result.TimeStamp, BadgeId = rtlsBadgeInput, BadgeType = selectedBadgeType, Site = Model.Site });
                             // Clearing the selection and the input resets the add form for the
                             // next badge.
                             SelectedRtlsBadge = null;
                             RtlsBadgeInput = null;
                         }, TaskScheduler.FromCurrentSynchronizationContext())
                         .ContinueWith(completed => IsBusyAddingDeviceOrCallId = false, TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Builds the warning for a user who already has a badge. When the fault carries an
        /// organization id, the organization is read from the cache so the warning can name that
        /// unit. Otherwise a generic warning is shown.
        /// </summary>
        private void UserAlreadyHasBadgeFault(UserAlreadyHasBadgeServiceFault userAlreadyHasBadgeServiceFault)
        {
            if (userAlreadyHasBadgeServiceFault.OrganizationId is int organizationId)
            {
                OrganizationExModel org = CacheFacade.Instance.Organizations.GetOrganization(organizationId).Result;
                ServiceFaultInfoHandler.AddFault(nameof(BadgeServiceFault),
                                                 new ServiceFaultInfo(ServiceFaultKind.Warning, $"User has to be unassigned from a functional badge of unit {org.Name}." + Environment.NewLine + "No badge was added."));
            }
            else
                ServiceFaultInfoHandler.AddFault(nameof(BadgeServiceFault),
                                                 new ServiceFaultInfo(ServiceFaultKind.Warning, $"User already has a badge." + Environment.NewLine + "No badge was added."));
        }
        public bool IsValidEmail(string inputEmail)
        {
            var emailRegex = new Regex(@"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase);
            return emailRegex.IsMatch(inputEmail);
        }

        /// <summary>
        /// Determines whether the field is shown for the device type and has to be filled in
        /// </summary>
        private bool IsMandatoryField(DeviceTypeModel deviceTypeModel, string fieldName)
        {
            // The index picks the matching comma-separated entry in the device type's UserEdit and
            // InputNumberFormat strings.
            int index = -1;
            switch (fieldName)
            {
                case PublicNumberField:
                    index = 2;
                    break;
                case NumberAddressField:
                    index = 3;
                    break;
                case LocalNumberField:
                    index = 1;
                    break;
            }

            var labels = deviceTypeModel.UserEdit.Split(",".ToCharArray());
            var patterns = deviceTypeModel.InputNumberFormat.Split(",".ToCharArray());
            // A field counts as mandatory when its label is not "-" and its input pattern is "-".
            // Example: with UserEdit "x,Local,-,Addr" and InputNumberFormat "x,-,-,-", the local
            // number (index 1) is mandatory and the public number (index 2) is not.
            var show = labels[index] != "-" && patterns[index] == "-";

            // As a side effect, a shown address field takes its label from the device type.
            if (show && index == 3)
            {
                NumberAddressLabel = labels[index];
            }

            return show;
        }

        /// <summary>
        /// Sorts the selected device type into the case used by CanAdd. The two fixed ids are
        /// checked first, so they win over the share kind. With no selection, or with share kind
        /// None, the result is Default.
        /// </summary>
        private DeviceTypeEnum GetDeviceTypeEnum()
        {
            var deviceType = DeviceTypeEnum.Default;
            var deviceTypeWithCategoryModel = deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;
            if (deviceTypeWithCategoryModel != null)
            {
                if (deviceTypeWithCategoryModel.DeviceType.Id == Guid.Parse("9D7A84CB-32F6-4B1B-BD16-F1852FEEEBEF"))
                    deviceType = DeviceTypeEnum.SmartDevice;
                else if (deviceTypeWithCategoryModel.DeviceType.Id == Guid.Parse("01FB2A13-0706-441F-AA17-64742DCFF12C"))
                    deviceType = DeviceTypeEnum.SmartPhone;
                else if (deviceTypeWithCategoryModel.ShareKind == DeviceShareKindModel.User)
                    deviceType = DeviceTypeEnum.SharedWithUserExtension;
                else if (deviceTypeWithCategoryModel.ShareKind == DeviceShareKindModel.Device)
                    deviceType = DeviceTypeEnum.SharedWithDeviceExtension;
            }
            return deviceType;
        }

        private void SetDeviceType()
        {
            // This compares against deviceAddressesFull, which keeps duplicates, so a number
            // listed twice does not count as existing.
            var deviceAddresses = deviceAddressesFull.Where(device => device.InputNumber.Equals(InputNumber)).ToList();
            if (deviceAddresses.Count == 1)
            {
                // Number exists, set Device Type to the existing one
                var existingDeviceType = deviceTypeWithCategories.FirstOrDefault(cat => cat.Id == deviceAddresses[0].DeviceTypeWithCategory.Id);
                // If the existing address's type is not in the loaded list, FirstOrDefault gives
                // null and the selection is cleared.
                DeviceTypeWithCategoryView.MoveCurrentTo(existingDeviceType);
            }
            else if (DeviceTypeWithCategoryView != null) // Set device type to the only one matching the number type, if any
            {
                // Candidate types are limited to the module of the user's main device, or else to
                // the module of the first shared type. When neither exists the module is not
                // restricted.
                var moduleId = Model.MainDeviceAddress?.DeviceTypeWithCategory?.Category?.Module?.Id ?? Model.SharedDeviceTypeWithCategories?.FirstOrDefault()?.Category?.Module?.Id;

                // The number kind picks the share kind to look for: Shared picks User,
                // SharedWithDeviceExtension picks Device, and any other kind picks None.
                DeviceShareKindModel matchingShareKind = NumberType == DeviceAddressKindModel.Shared       ? DeviceShareKindModel.User :
                                                         NumberType == DeviceAddressKindModel.SharedWithDeviceExtension ? DeviceShareKindModel.Device :
                                                                                                           DeviceShareKindModel.None;

                // Only for device-extension numbers, types the user already shares are left out,
                // so the same type is not offered twice.
                IEnumerable<int> alreadyUsed = NumberType != DeviceAddressKindModel.SharedWithDeviceExtension ? Enumerable.Empty<int>() : Model.SharedDeviceTypeWithCategories.Select(item => item.Id);

                var filteredDeviceTypesWithCategoryModel = deviceTypeWithCategories.Where(dtwc => !moduleId.HasValue || dtwc.Category.Module.Id == moduleId)
                                                                                   .Where(dtwc => dtwc.ShareKind == matchingShareKind &&
                                                                                                  !alreadyUsed.Contains(dtwc.Id)).ToList();

                // A type is picked automatically only when exactly one candidate remains. Zero or
                // several candidates clear the selection, so the user has to choose.
                if (filteredDeviceTypesWithCategoryModel.Count == 1)
                {
                    var itemToSet = filteredDeviceTypesWithCategoryModel.Single();
                    DeviceTypeWithCategoryView.MoveCurrentTo(itemToSet);
                }
                else
                    DeviceTypeWithCategoryView.MoveCurrentTo(null);
            }
            // Any change here can change whether adding is allowed, so the command is asked again
            // and the filtered view is rebuilt.
            ExistingNumber = deviceAddresses.Count == 1;
            AddNumberOrDeviceTypeCommand?.RaiseCanExecuteChanged();
            DeviceTypeWithCategoryView?.Refresh();
        }

        /// <summary>
        /// Decides whether a number can be added. It revalidates InputNumber first, except for
        /// device-extension numbers, so HasErrors below is current. Mandatory fields of the
        /// selected type must be filled in, and for one fixed type id the address must also pass
        /// IsValidEmail. After that the rule depends on the device kind.
        /// </summary>
        private bool CanAdd(DeviceTypeEnum deviceTypeEnum)
        {
            RemoveError(() => InputNumber);
            if (NumberType != DeviceAddressKindModel.SharedWithDeviceExtension)
                Validate(() => InputNumber);

            var deviceTypeWithCategoryModel = deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;

            if (deviceTypeWithCategoryModel != null)
            {
                if (IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, LocalNumberField) && string.IsNullOrEmpty(LocalNumber))
                    return false;
                if (IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, PublicNumberField) && string.IsNullOrEmpty(PublicNumber))
                    return false;
                if (IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, NumberAddressField))
                {
                    if (string.IsNullOrEmpty(NumberAddress) || deviceTypeWithCategoryModel.DeviceType.Id == Guid.Parse("9A5B929C-E286-46CD-B3D6-D1A5193B0E2B") && !IsValidEmail(NumberAddress))
                        return false;
                }
            }

            switch (deviceTypeEnum)
            {
                case DeviceTypeEnum.SmartDevice:
                case DeviceTypeEnum.SmartPhone:
                    return !String.IsNullOrEmpty(InputNumber) && !HasErrors;
                case DeviceTypeEnum.Default:
                    return !String.IsNullOrEmpty(InputNumber) && Model.Site != null && deviceTypeWithCategoryViewSource.View.CurrentItem != null && !HasErrors;
                case DeviceTypeEnum.SharedWithUserExtension:
                    // For user-extension numbers, the PIN must be empty or at least 4 characters
                    // long, and it must match its confirmation unless the model already has a PIN.
                    // Example: Pin "123" fails the length test. A null Pin also fails, because
                    // both lifted comparisons give false.
                    return String.IsNullOrEmpty(InputNumber) || HasError(() => InputNumber) || HasError(() => Pin)
                               ? false
                               : (Pin?.Length == 0 || Pin?.Length >= 4) && (PinCreateConfirmation == Pin || Model.Pin != null);
                case DeviceTypeEnum.SharedWithDeviceExtension:
                    return Model.Site != null && deviceTypeWithCategoryViewSource.View.CurrentItem != null && !HasErrors;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Clears and revalidates the PIN and its confirmation, and copies the value to Model.Pin
        /// only when both are valid. While isResetting is set, the old errors are only cleared.
        /// </summary>
        private void ValidatePin(string value)
        {
            RemoveError(() => Pin);
            RemoveError(() => PinConfirmation);

            if (!isResetting)
            {
                Validate(() => Pin);
                Validate(() => PinConfirmation);

                if (!HasError(() => Pin) && !HasError(() => PinConfirmation))
                {
                    Model.Pin = value;
                    // wait until pin is copied to PinCreateConfirmation
                    Dispatcher.BeginInvoke(() => { return; });
                }
            }
        }

        /// <summary>
        /// Same validation as above, but against PinCreateConfirmation, and it does not write to
        /// the model.
        /// </summary>
        private void ValidatePin()
        {
            RemoveError(() => Pin);
            RemoveError(() => PinCreateConfirmation);

            if (!isResetting)
            {
                Validate(() => Pin);
                Validate(() => PinCreateConfirmation);
            }
        }

        private void GetUserRtlsBadges()
        {
        }

        /// <summary>
        /// Loads the user's own badges, keeping only those that are not functional. The list is
        /// cleared again inside the continuation, so if refreshes overlap the list holds one
        /// response and not two joined together.
        /// </summary>
        private void RefreshRtlsBadges()
        {
            if (Model.Site == null) return;
            userRtlsBadges.Clear();
            SystemSetupFacade.Instance.GetRtlsBadgesByUser(Model).ContinueWith(task =>
            {
                if (task.IsFaulted) return;
                userRtlsBadges.Clear();
                userRtlsBadges.AddRange(task.Result.Where(badge => !badge.IsFunctional));
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Only runs for a saved user (Id &gt; 0) with a site. The types are filtered to modules
        /// the current session user may access.
        /// </summary>
        private void RefreshDeviceTypeWithCategories()
        {
            if (Model.Site != null && Model.Id > 0)
                SystemSetupFacade.Instance.GetDeviceTypeWithCategories(Model.Site).ContinueWith(task =>
                {
                    deviceTypeWithCategories.Clear();
                    deviceTypeWithCategories.AddRange(task.Result.Where(deviceType => ClaimsIdentitySessionManager.Current.User.HasAccessToModule(deviceType.Category.Module.Id)));
                    deviceTypeWithCategoryViewSource.View.Refresh();
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// With a filter object but an empty criterion, no search is made, and the device type is
        /// chosen again from the addresses already loaded.
        /// </summary>
        private void RefreshDeviceAddresses(FilterAsyncParameters param = null)
        {
            // only perform on left side filtering when the right side numbertype is not RFID
            if (NumberType == DeviceAddressKindModel.SharedWithDeviceExtension) return;

            deviceAddresses.Clear();
            if (param != null && String.IsNullOrEmpty(param.FilterCriteria))
            {
                SetDeviceType();
                return;
            }

            if (Model.Site != null && Model.Id > 0 && deviceTypeWithCategoryViewSource.View != null)
            {
                // When the user has a main device, the search is limited to types of that device's
                // module. Otherwise the ids are null.
                IEnumerable<int> qualifyingIds = Model.MainDeviceAddress != null ? deviceTypeWithCategories.Where(dtwc => dtwc.Category.Module.Id == Model.MainDeviceAddress.DeviceTypeWithCategory.Category.Module.Id).Select(dtwc => dtwc.Id) : null;

                var searchFilter = new DeviceAddressSearchFilterModel
                {
                    ServerEndpoint = Model.Site.ServerEndpoint,
                    IncludePersonalDevicesWhenFilteringByOrganization = true,
                    DeviceAddressKinds = new List<DeviceAddressKindModel> { NumberType },
                    DeviceTypeWithCategoryIds = qualifyingIds
                };

                SystemSetupFacade.Instance.SearchDeviceAddresses(param != null ? param.FilterCriteria : String.Empty, SearchStateModel.Empty(1000), new[] { searchFilter }, true).ContinueWith(task =>
                {
                    deviceAddressesFull.Clear();
                    deviceAddresses.Clear();

                    deviceAddressesFull.AddRange(task.Result.Item1);
                    // deviceAddresses holds one entry per InputNumber for display, while
                    // deviceAddressesFull keeps every match for SetDeviceType's duplicate check.
                    deviceAddresses.AddRange(deviceAddressesFull.Distinct(Equality.WithId<DeviceAddressModel, String>(da => da.InputNumber)));

                    // Handlers are attached and the type is chosen in a later dispatcher call,
                    // after the collections have been filled.
                    Dispatcher.BeginInvoke(() =>
                    {
                        foreach (var deviceAddress in deviceAddresses)
                            deviceAddress.PropertyChanged += UpdateDeviceAddress;
                        SetDeviceType();
                    });

                    param?.FilterComplete();
                }, TaskScheduler.FromCurrentSynchronizationContext());

                // This runs right after the search starts, not after it completes.
                RefreshUserDeviceAddresses();
            }
        }

        /// <summary>
        /// Searches badges that can be offered to the user. Badges tied to an organization and
        /// badges whose type the user already holds are left out. MoreBadgesExist is set when the
        /// service reports more matches than it returned in the batch.
        /// </summary>
        private void RefreshRtlsBadges(FilterAsyncParameters param = null)
        {
            if (Model.Site == null) return;

            MoreBadgesExist = false;

            rtlsBadges.Clear();
            SystemSetupFacade.Instance.SearchRtlsBadges(param != null ? param.FilterCriteria : String.Empty, Model.Site, SearchStateModel.Empty(Int32.MaxValue), true).ContinueWith(task =>
            {
                if (task.IsFaulted) return;

                rtlsBadges.Clear();
                rtlsBadges.AddRange(task.Result.Item1.Where(badge => badge.Organization == null && !badge.BadgeType.Id.In(userRtlsBadges.Select(ub => ub.BadgeType.Id))));
                MoreBadgesExist = task.Result.Item2.TotalCount > task.Result.Item2.BatchCount;
                param?.FilterComplete();
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Each handler is removed before it is added again. Removing one that is not attached does
        /// nothing, so each address ends up with exactly one subscription however often this runs.
        /// </summary>
        private void RefreshUserDeviceAddresses()
        {
            foreach (var deviceAddress in Model.DeviceAddresses)
                deviceAddress.PropertyChanged -= UpdateDeviceAddress;

            foreach (var deviceAddress in Model.DeviceAddresses)
                deviceAddress.PropertyChanged += UpdateDeviceAddress;
        }

        /// <summary>
        /// Saves an edited address when one of the number fields changes. nonUserUpdate is set by
        /// the projection callback while server values are copied back, so those copies are not
        /// saved again.
        /// </summary>
        private void UpdateDeviceAddress(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (nonUserUpdate) return;

            // While a save is running, other field changes are ignored and are not queued.
            if (updatingDatingDeviceAddress) return;

            if (propertyChangedEventArgs.PropertyName == InputNumberField || propertyChangedEventArgs.PropertyName == CallIdField ||
                propertyChangedEventArgs.PropertyName == LocalNumberField || propertyChangedEventArgs.PropertyName == PublicNumberField || propertyChangedEventArgs.PropertyName == NumberAddressField)
            {
                // The server result is copied into the same instance, and the final continuation
                // clears the flag and refreshes the list even if the save failed.
                updatingDatingDeviceAddress = true;
                var deviceAddress = sender as DeviceAddressModel;
                SystemSetupFacade.Instance.UpdateDeviceAddress(deviceAddress).ContinueWith(task => DeviceAddressConverter.Project(task.Result, deviceAddress, protect => nonUserUpdate = protect),
                                                                                           TaskScheduler.FromCurrentSynchronizationContext())
                                 .ContinueWith(completed =>
                                 {
                                     updatingDatingDeviceAddress = false;
                                     this.deviceAddressViewSource.View.Refresh();
                                 }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Rebuilds both filtered views and notifies ShowSharedFields, after the selected device
        /// type or number kind has changed.
        /// </summary>
        private void FilterDeviceType()
        {
            deviceTypeWithCategoryViewSource.View.Refresh();
            deviceAddressViewSource.View.Refresh();
            OnPropertyChanged(() => ShowSharedFields);
        }
    }
}
