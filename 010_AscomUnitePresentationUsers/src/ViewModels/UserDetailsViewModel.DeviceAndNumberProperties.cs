/*
 * Binds the device, phone-number, PIN and forced-logout parts of the user details screen to the
 * user model and to two collection views: one of device addresses and one of device types with
 * categories. Most visibility flags are computed on each read from the current item of one of
 * those views, so moving the current item changes what the screen shows once the matching property
 * change is raised. Setters for the PIN and number inputs store into backing fields, validate,
 * raise notifications and re-query AddNumberOrDeviceTypeCommand so its enabled state follows the
 * input. AddAndConnectDeviceAddress sends those inputs to SystemSetupFacade, then fetches the
 * created address and refreshes the user on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, Prism.Regions.INavigationAware
    {
        /// <summary>
        /// True only when a main device address with a device type category exists and its device
        /// type Id equals one of two fixed GUIDs. Both GUIDs are parsed again on every read.
        /// </summary>
        public bool IsCurrentDeviceSmart
        {
            get
            {
                var mainDevice = userModel.MainDeviceAddress;
                if (mainDevice != null && mainDevice.DeviceTypeWithCategory != null)
                {
                    if (mainDevice.DeviceTypeWithCategory.DeviceType.Id == Guid.Parse("01FB2A13-0706-441F-AA17-64742DCFF12C") ||
                        mainDevice.DeviceTypeWithCategory.DeviceType.Id == Guid.Parse("9D7A84CB-32F6-4B1B-BD16-F1852FEEEBEF"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True only when the main device address and its category both exist and the category
        /// reports IsShared. A missing address or category gives false rather than an exception.
        /// </summary>
        public bool IsCurrentDeviceShared
        {
            get
            {
                var mainDevice = userModel.MainDeviceAddress;
                if (mainDevice != null && mainDevice.DeviceTypeWithCategory != null &&
               mainDevice.DeviceTypeWithCategory.IsShared)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// True as soon as the model holds at least one device address, whether or not it is the
        /// main one.
        /// </summary>
        public bool NumberSelected
        {
            get => Model.DeviceAddresses.Count > 0;
        }

        /// <summary>
        /// Reads the current item of the device type view. For example, ShareKind Invited with Pin
        /// "" gives true, while Pin "1234" or any other share kind gives false. No current item of
        /// that type also gives false.
        /// </summary>
        public bool ShowSharedFields
        {
            get
            {
                var showSharedFields = false;
                if (deviceTypeWithCategoryViewSource.View.CurrentItem is DeviceTypeWithCategoryModel deviceTypeWithCategory)
                {
                    showSharedFields = deviceTypeWithCategory.ShareKind == DeviceShareKindModel.Invited && string.IsNullOrEmpty(Pin);
                }

                return showSharedFields;
            }
        }

        /// <summary>
        /// The getter can write: when the model carries a PIN and the confirmation field is still
        /// null or empty, it copies Model.Pin into the field, so a PIN set elsewhere reads back as
        /// already confirmed. The setter validates with the new value before notifying.
        /// </summary>
        public string PinConfirmation
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.Pin))
                {
                    if (string.IsNullOrEmpty(pinConfirmation))
                    {
                        //when the pin data is received from backen and the user clicks on the pin textbox but no pin was supplielem
                        //because the user inserted the pin from 3300 and not from aggregation
                        //because the user forgot to set the Pin as invited user in BA3300 and not in Aggregation then
                        //do not treat this scenario as an error in Aggregation
                        pinConfirmation = Model.Pin;
                    }
                }

                return pinConfirmation;
            }
            set
            {
                pinConfirmation = value;
                ValidatePin(value);
                OnPropertyChanged(() => PinConfirmation);
            }
        }

        /// <summary>
        /// Plain backing field. Each set revalidates through the parameterless ValidatePin and
        /// notifies. It then re-queries the add command, and the null check lets this run before
        /// the command is assigned.
        /// </summary>
        public string PinCreateConfirmation
        {
            get
            {
                return pinCreateConfirmation;
            }
            set
            {
                pinCreateConfirmation = value;
                ValidatePin();
                OnPropertyChanged(() => PinCreateConfirmation);
                if (AddNumberOrDeviceTypeCommand != null)
                {
                    AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// The getter works like PinConfirmation's: for example, Model.Pin "1234" with an empty
        /// field returns "1234" and keeps it in the field for later reads.
        /// </summary>
        public string Pin
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.Pin))
                {
                    if (string.IsNullOrEmpty(pin))
                    {
                        //when the pin data is received from backen and the user clicks on the pin textbox but no pin was supplielem
                        //because the user inserted the pin from 3300 and not from aggregation
                        //because the user forgot to set the Pin as invited user in BA3300 and not in Aggregation then
                        //do not treat this scenario as an error in Aggregation
                        pin = Model.Pin;
                    }
                }

                return pin;
            }
            set
            {
                pin = value;
                // Outside a reset, a new PIN clears the confirmation so it must be entered again,
                // and the PIN is validated. While isResetting is set, both steps are skipped and
                // only the notification and command refresh run.
                if (!isResetting)
                {
                    PinConfirmation = string.Empty;
                    ValidatePin(value);
                }
                OnPropertyChanged(() => Pin);
                if (AddNumberOrDeviceTypeCommand != null)
                {
                    AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                }
            }
        }


        /// <summary>
        /// Raises no change notification when set.
        /// </summary>
        public bool CanEditDeviceAddress { get; set; }

        /// <summary>
        /// Needs both an editable state and at least one mandatory number field. For example, with
        /// no current device address and an empty InputNumber this gives false, even when all three
        /// fields are mandatory.
        /// </summary>
        public bool CanShowNumberFields
        {
            get
            {
                return CanEditNumberFields && (CanShowPublicNumber || CanShowNumberAddress || CanShowLocalNumber);
            }
        }

        /// <summary>
        /// Shown only when a device type with category is current and IsMandatoryField reports
        /// PublicNumberField as mandatory for its device type. The next two properties repeat this
        /// check for NumberAddressField and LocalNumberField.
        /// </summary>
        public bool CanShowPublicNumber
        {
            get
            {
                var deviceTypeWithCategoryModel = deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;
                return deviceTypeWithCategoryModel != null && IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, PublicNumberField);
            }
        }

        public bool CanShowNumberAddress
        {
            get
            {
                var deviceTypeWithCategoryModel = deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;
                return deviceTypeWithCategoryModel != null && IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, NumberAddressField);
            }
        }

        public bool CanShowLocalNumber
        {
            get
            {
                var deviceTypeWithCategoryModel = deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;
                return deviceTypeWithCategoryModel != null && IsMandatoryField(deviceTypeWithCategoryModel.DeviceType, LocalNumberField);
            }
        }

        /// <summary>
        /// These four labels return the matching ResourceKey values unchanged and never raise
        /// change notifications.
        /// </summary>
        public string LocalNumberLabel
        {
            get
            {
                return ResourceKeyLocalNumber;
            }
        }

        public string PublicNumberLabel
        {
            get
            {
                return ResourceKeyPublicNumber;
            }
        }

        public string EditLabelNumberAddress
        {
            get
            {
                return ResourceKeySubAddress;
            }
        }

        public string EditLabelCallId
        {
            get
            {
                return ResourceKeyCallId;
            }
        }
        /// <summary>
        /// Unlike the fixed labels above, this one is settable and notifies on every set.
        /// </summary>
        public string NumberAddressLabel
        {
            get
            {
                return numberAddressLabel;
            }
            set
            {
                numberAddressLabel = value;
                OnPropertyChanged(() => NumberAddressLabel);
            }
        }

        /// <summary>
        /// Reads and writes NumberAddress on the model's main device address. With no main address,
        /// the getter returns an empty string and the setter discards the value without notifying.
        /// </summary>
        public string UserNumberAddress
        {
            get
            {
                DeviceAddressModel mainDeviceAddress = Model.MainDeviceAddress;
                var subAddress = string.Empty;
                if (mainDeviceAddress != null)
                {
                    subAddress = mainDeviceAddress.NumberAddress;
                }
                return subAddress;
            }
            set
            {
                DeviceAddressModel mainDeviceAddress = Model.MainDeviceAddress;
                if (mainDeviceAddress != null)
                {
                    mainDeviceAddress.NumberAddress = value;
                    OnPropertyChanged(() => UserNumberAddress);
                }
            }
        }

        public string NumberAddress
        {
            get
            {
                // One-shot pull: while refreshNumberAddressFromDeviceAddress is set, a read copies
                // NumberAddress from the current device address and clears the flag, so later
                // reads keep user edits. If no address is current, the flag stays set and the next
                // read tries again.
                if (refreshNumberAddressFromDeviceAddress)
                {
                    var deviceAddress = deviceAddressViewSource.View.CurrentItem as DeviceAddressModel;
                    if (deviceAddress != null)
                    {
                        numberAddress = deviceAddress.NumberAddress;
                        refreshNumberAddressFromDeviceAddress = false;
                    }
                }

                return numberAddress;
            }
            set
            {
                // Notifies CanShowNumberFields and re-queries the add command; no NumberAddress
                // notification is raised here.
                numberAddress = value;
                if (AddNumberOrDeviceTypeCommand != null)
                {
                    AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                }
                OnPropertyChanged(() => CanShowNumberFields);
            }
        }

        public string InputNumber
        {
            get
            {
                return inputNumber;
            }

            // Order matters: the command and both notifications are refreshed first, and
            // SetDeviceType runs last with the new value already stored.
            set
            {
                inputNumber = value;
                if (AddNumberOrDeviceTypeCommand != null)
                {
                    AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                }
                OnPropertyChanged(() => InputNumber);
                OnPropertyChanged(() => CanShowNumberFields);
                SetDeviceType();
            }
        }

        /// <summary>
        /// LocalNumber and PublicNumber hold no field of their own; they pass through to the
        /// current device address. They read as empty and drop writes when none is current, and
        /// they raise no notification on set.
        /// </summary>
        public string LocalNumber
        {
            get
            {
                var deviceAddress = deviceAddressViewSource.View.CurrentItem as DeviceAddressModel;
                if (deviceAddress != null)
                {
                    return deviceAddress.LocalNumber;
                }

                return string.Empty;
            }
            set
            {
                var deviceAddress = deviceAddressViewSource.View?.CurrentItem as DeviceAddressModel;
                if (deviceAddress != null)
                {
                    deviceAddress.LocalNumber = value;
                }
            }
        }

        public string PublicNumber 
        { 
            get
            {
                var deviceAddress = deviceAddressViewSource.View.CurrentItem as DeviceAddressModel;
                if (deviceAddress != null)
                {
                    return deviceAddress.PublicNumber;
                }

                return string.Empty;
            }
            set
            {
                var deviceAddress = deviceAddressViewSource.View?.CurrentItem as DeviceAddressModel;
                if (deviceAddress != null)
                {
                    deviceAddress.PublicNumber = value;
                }
            }
        }

        /// <summary>
        /// Returns the main device type's image, or null when there is no main device address or
        /// the type has no image.
        /// </summary>
        public BitmapImage ImageAsBitmap
        {
            get
            {
                var mainDeviceAddress = userModel.MainDeviceAddress;
                if (mainDeviceAddress is not null)
                {
                    var image = mainDeviceAddress.DeviceTypeWithCategory.DeviceType.ImageAsBitmap;
                    if (image is not null)
                    {
                        return image;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Both views are exposed as they are; their current items drive the CanShow and
        /// ShowSharedFields properties in this file.
        /// </summary>
        public ICollectionView DeviceAddressView
        {
            get
            {
                return deviceAddressViewSource.View;
            }
        }

        public ICollectionView DeviceTypeWithCategoryView
        {
            get
            {
                return deviceTypeWithCategoryViewSource.View;
            }
        }

        public string ForceLogoutMessage
        {
            get
            {
                return forceLogoutMessage;
            }
            set
            {
                // Only an actual change stores and notifies, so repeating the same message raises
                // nothing.
                if (forceLogoutMessage != value)
                {
                    forceLogoutMessage = value;
                    OnPropertyChanged(() => ForceLogoutMessage);
                }
            }
        }

        public List<string> ForceLogoutDeviceStatus
        {
            get => forceLogoutDeviceStatus;

            // Notifies on every set, even when the same list instance is assigned again.
            set
            {
                forceLogoutDeviceStatus = value;
                OnPropertyChanged(() => ForceLogoutDeviceStatus);
            }
        }

        /// <summary>
        /// An empty or null user name gives false, and a user with the collaboration claim gives
        /// true. Otherwise it is true only if a device address, shared device address or shared
        /// device type belongs to the service "Axess", compared ignoring case, so "AXESS" also
        /// matches. Null collections count as no match.
        /// </summary>
        public bool ForceLogoutIsAvailable
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.UserName))
                {
                    if (!Model.HasCollaborationClaim)
                    {
                        return Model.DeviceAddresses?.Any(a => a.DeviceTypeWithCategory.Category.Service.Equals("Axess", StringComparison.OrdinalIgnoreCase)) == true ||
                            Model.SharedDeviceAddresses?.Any(a => a.DeviceTypeWithCategory.Category.Service.Equals("Axess", StringComparison.OrdinalIgnoreCase)) == true ||
                            Model.SharedDeviceTypeWithCategories?.Any(dtc => dtc.Category.Service.Equals("Axess", StringComparison.OrdinalIgnoreCase)) == true;
                    }
                    return true;
                }
                return false;
            }
        }

        public bool ForceLogoutIsLocked { get; set; }

        /// <summary>
        /// Editing is possible once a device address is current in the view or the user has typed a
        /// non-empty InputNumber.
        /// </summary>
        private bool CanEditNumberFields
        {
            get
            {
                var currentDeviceAddress = deviceAddressViewSource.View.CurrentItem as DeviceAddressModel;
                return (currentDeviceAddress != null || (!string.IsNullOrEmpty(InputNumber)));
            }
        }

        /// <summary>
        /// Must be called on a thread with a synchronization context, because
        /// TaskScheduler.FromCurrentSynchronizationContext throws otherwise. Both continuations
        /// then run on that context.
        /// </summary>
        public void AddAndConnectDeviceAddress(DeviceTypeWithCategoryModel deviceTypeWithCategory)
        {
            // The address kind follows the category: shared categories create a Shared address,
            // and all others a Personal one.
            var deviceAddressKind = deviceTypeWithCategory.IsShared ? DeviceAddressKindModel.Shared : DeviceAddressKindModel.Personal;

            // Failures inside the facade call are routed to HandleModuleServiceFault under the
            // "DeviceServiceFault" key, the same key that is removed after a successful lookup
            // below.
            SystemSetupFacade.Instance.AddDeviceAddressAndConnectToUser(Model, deviceAddressKind, deviceTypeWithCategory, InputNumber, numberPlan, LocalNumber, PublicNumber, NumberAddress,
            (exception) =>
            {
                //if an error occurred while adding the device, it means that no device was retrived
                return HandleModuleServiceFault("DeviceServiceFault",
                    exception, "AddDeviceAndConnectToUser");
            }).ContinueWith(taskAddDeviceAddress =>
            {
                if (!taskAddDeviceAddress.IsFaulted)
                {
                    // The new address is fetched again by its Id within the model's site, so the
                    // returned instance can receive the number values.
                    SystemSetupFacade.Instance.GetDeviceAddress(taskAddDeviceAddress.Result.Id, Model.Site).ContinueWith(taskGetDevice =>
                    {
                        // Result rethrows if the lookup faulted, so a failed or canceled lookup
                        // only clears the busy flag and re-evaluates the command.
                        if (taskGetDevice.IsFaulted || taskGetDevice.IsCanceled)
                        {
                            // Reading Exception marks the task's exception as observed, so it is
                            // not reported as unobserved when the task is collected.
                            _ = taskGetDevice.Exception;
                            IsBusyAddingDeviceOrCallId = false;
                            AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                            return;
                        }
                        DeviceAddressModel currentDeviceAddress = taskGetDevice.Result;

                        // Each number is copied only when its field is mandatory for the current
                        // device type and the input is non-empty, so hidden or blank fields leave
                        // the fetched values untouched.
                        if (CanShowLocalNumber && !string.IsNullOrEmpty(LocalNumber))
                        {
                            currentDeviceAddress.LocalNumber = LocalNumber;
                        }
                        if (CanShowPublicNumber && !string.IsNullOrEmpty(PublicNumber))
                        {
                            currentDeviceAddress.PublicNumber = PublicNumber;
                        }
                        if (CanShowNumberAddress && !string.IsNullOrEmpty(NumberAddress))
                        {
                            currentDeviceAddress.NumberAddress = NumberAddress;
                        }

                        ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");

                        // The busy flag is cleared and the command re-queried here, on the failed
                        // lookup path above, and on the faulted add path below.
                        IsBusyAddingDeviceOrCallId = false;
                        AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();

                        // RefreshUserFromFacade is queued through Dispatcher.BeginInvoke rather
                        // than called directly, so it runs after this continuation returns.
                        Dispatcher.BeginInvoke(new Action(RefreshUserFromFacade));
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                }
                else
                {
                    // A faulted add skips the lookup and only ends the busy state.
                    IsBusyAddingDeviceOrCallId = false;
                    AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

    }
}
