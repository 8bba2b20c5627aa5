/*
 * Sets up the devices, numbers and location badge part of the user details view model. It binds
 * three view sources to their backing collections and builds the commands that add or remove
 * badges, device addresses and shared device types. It also subscribes to server notifications
 * that keep those collections and the force logout state current. Most commands set
 * IsBusyAddingDeviceOrCallId before a facade call and clear it in a continuation, which keeps the
 * add and remove actions from overlapping. Continuations that change bound collections run on the
 * captured synchronization context or through Dispatcher. Sorting, filters and view event handlers
 * are attached before the final two refresh calls load the first data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Converters;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.Users.Resources;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Queries.Internal;
using Ascom.Unite.Services.Commands.QueryResults.Internal;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;

namespace Ascom.Unite.Presentation.Users.ViewModels
{
    /// <summary>
    /// ViewModel used to create a new <see cref="UserModel"/> or to show details of an existing one.
    /// </summary>
    /// <remarks>
    /// The following rules apply for binding devices/number when editing an existing user:
    /// 1* DeviceTypeModel is enabled/disabled based on input number selection: private/shared number - shared device type
    ///     1.1  If DeviceTypeModel is null then ComboBox is disabled and always empty      
    /// 2* Device/Number logic:
    ///     2.1 If device type is shared then manual update of shared device types is possible --> here user is the site
    ///     --> device  tracker device --> manual update (can be site device address as well)
    ///     2.2 In the case of private device address (any valid device type) numbers are read only and manual update is NOT possible
    ///         --> device is the controlling factor
    ///     2.3 In the case of shared device address (shared device types) if site device address is selected then device NOT required and
    ///         number update is possible
    /// </remarks>
    public partial class UserDetailsViewModel : BindableBase, INotifyDataErrorInfo, INotifyServiceFaultInfo, INavigationAware
    {
        #region Public methods

        /// <summary>
        /// Must run once the view sources exist and before any of the commands it creates are
        /// bound, since every command property is assigned here. Later code uses
        /// AddNumberOrDeviceTypeCommand and ForceLogoutCommand without null checks, and the view
        /// source handlers call into the refresh methods.
        /// </summary>
        public void InitDevicesAndNumbers()
        {
            // The source is assigned first so the BadgeId sort below applies to the badge list
            // already held in rtlsBadges. Items added to or removed from that collection later are
            // kept in the same ascending order by the view.
            this.rtlsBadgeViewSource.Source = this.rtlsBadges;
            this.rtlsBadgeViewSource.SortDescriptions.Add(new SortDescription("BadgeId", ListSortDirection.Ascending));

            // Both filter commands pass their FilterAsyncParameters straight to the refresh
            // methods, which reload the device address list or the badge list for the text the
            // control supplies. Other code in this method calls RefreshDeviceAddresses with null
            // to reload without a filter.
            this.FilterAsyncCommand = new DelegateCommand<FilterAsyncParameters>(this.RefreshDeviceAddresses);
            this.FilterRtlsBadgeAsyncCommand = new DelegateCommand<FilterAsyncParameters>(this.RefreshRtlsBadges);

            // Fills BadgeTypeModels with one converted model for each integer that
            // Seq.Enumerate(0, 2) yields, and then loads the badges already linked to the current
            // user.
            BadgeTypeModels.AddRange(Seq.Enumerate(0, 2).Select(item => RtlsBadgeConverter.ToBadgeTypeModel(item)));
            this.GetUserRtlsBadges();

            // Has two paths. With a badge picked from the list it links that badge to the user.
            // With no pick but a typed badge id and a badge type, it creates a new badge through
            // AddBadgeWithUser. CanExecute accepts either case while no add or remove call is in
            // progress, and the two observed properties make it re-evaluate as the user types or
            // picks a badge type.
            this.AddRtlsBadgeToUserCommand = new DelegateCommand(
                () =>
                {
                    // On the typed-input path nothing is marked busy here and the command returns
                    // at once, whether or not AddBadgeWithUser was called. An empty input or a
                    // missing badge type does nothing at all.
                    if (this.selectedRtlsBadge == null)
                    {
                        if (!this.rtlsBadgeInput.IsNullOrEmpty() && this.selectedBadgeType != null)
                        {
                            this.AddBadgeWithUser();
                        }

                        return;
                    }

                    // Busy is raised before the call so CanExecute turns false and a second click
                    // cannot start another link while this one is running.
                    this.IsBusyAddingDeviceOrCallId = true;

                    // The owner is set on the badge before the call and rolled back in the
                    // continuation if the call faults, so a failed link leaves the badge unowned
                    // again.
                    this.selectedRtlsBadge.User = this.Model;
                    SystemSetupFacade.Instance.AddRtlsBadgeToUser(
                        this.selectedRtlsBadge,
                        this.Model,
                        exception => this.HandleModuleServiceFault("BadgeServiceFault", exception, nameof(ISystemSetupFacade.AddRtlsBadgeToUser)))
                        .ContinueWith(
                            task =>
                            {
                                // Faults are reported through the callback passed above, which
                                // records them under the BadgeServiceFault key, so this branch
                                // only undoes the optimistic owner change.
                                if (task.IsFaulted)
                                {
                                    this.selectedRtlsBadge.User = null;
                                    return;
                                }

                                // On success the earlier badge fault is cleared and the badge
                                // moves from the available list to the user's list. The move must
                                // happen before SelectedRtlsBadge is set to null, because both
                                // collection calls read selectedRtlsBadge.
                                ServiceFaultInfoHandler.RemoveFault("BadgeServiceFault");
                                this.userRtlsBadges.Add(this.selectedRtlsBadge);
                                this.rtlsBadges.Remove(this.selectedRtlsBadge);
                                this.SelectedRtlsBadge = null;
                                this.RtlsBadgeInput = null;
                            }, TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith(
                            completed =>
                            {
                                // This second continuation runs whether the first one returned
                                // early or not, so busy is cleared after both success and failure,
                                // and on the UI context because it changes a bound property.
                                return this.IsBusyAddingDeviceOrCallId = false;
                            },
                            TaskScheduler.FromCurrentSynchronizationContext());
                },
                () => (this.SelectedRtlsBadge != null || (!this.rtlsBadgeInput.IsNullOrEmpty() && this.selectedBadgeType != null)) && !this.IsBusyAddingDeviceOrCallId)
                .ObservesProperty(() => this.RtlsBadgeInput)
                .ObservesProperty(() => this.SelectedBadgeType);

            // Unlinks a badge from the user. The previous owner is kept in a local so a faulted
            // call can put it back. CanExecute needs a badge parameter and no call in progress.
            this.RemoveRtlsBadgeFromUserCommand = new DelegateCommand<RtlsBadgeModel>(
                model =>
                {
                    // The owner is cleared before the call starts, the reverse of the add command,
                    // so the badge already looks free while the request is pending.
                    var user = model.User;
                    model.User = null;

                    this.IsBusyAddingDeviceOrCallId = true;

                    SystemSetupFacade.Instance.RemoveRtlsBadgeFromUser(
                        model,
                        this.Model,
                        exception => this.HandleModuleServiceFault("BadgeServiceFault", exception, nameof(ISystemSetupFacade.RemoveRtlsBadgeFromUser)))
                        .ContinueWith(
                            task =>
                            {
                                if (task.IsFaulted)
                                {
                                    model.User = user;
                                    return;
                                }

                                ServiceFaultInfoHandler.RemoveFault("BadgeServiceFault");
                                this.userRtlsBadges.Remove(model);

                                // The badge is added back to the available list only when no item
                                // with the same Id is there, because the RtlsBadgeRemovedFromUser
                                // notification handler below may already have put it back.
                                if (this.rtlsBadges.All(item => item.Id != model.Id))
                                {
                                    this.rtlsBadges.Add(model);
                                }
                            }, TaskScheduler.FromCurrentSynchronizationContext())
                        .ContinueWith(
                            completed => this.IsBusyAddingDeviceOrCallId = false,
                            TaskScheduler.FromCurrentSynchronizationContext());
                },
                model => model != null && !this.IsBusyAddingDeviceOrCallId);

            // Reads the device type selected in the combobox from the view's current item. The
            // method has two separate if blocks, and both can run in the same execution when their
            // conditions hold. The first adds a shared device type to the user. The second adds or
            // links a number. CanExecute is taken from CanAddDeviceOrDeviceType.
            this.AddNumberOrDeviceTypeCommand = new DelegateCommand(
                () =>
                {
                    var deviceTypeWithCategory = this.deviceTypeWithCategoryViewSource.View.CurrentItem as DeviceTypeWithCategoryModel;

                    // The device-extension shared case adds the device type itself to the user,
                    // with no number. It needs the user to have a site and a device type to be
                    // selected.
                    if (this.NumberType == DeviceAddressKindModel.SharedWithDeviceExtension && this.Model.Site != null && deviceTypeWithCategory != null)
                    {
                        this.IsBusyAddingDeviceOrCallId = true;

                        CommandFacade.Instance
                            .SendCommand(
                                new AddDeviceTypeWithCategoryToUserCommand
                                    {
                                        UserId = this.Model.Id,
                                        DeviceTypeWithCategoryIds = new List<int> { deviceTypeWithCategory.Id }
                                    },
                                exception => this.HandleModuleServiceFault("DeviceServiceFault", exception, "AddDeviceTypeToUser"))
                            .ContinueWith(
                                task =>
                                {
                                    // The command result is checked as well as the task, because
                                    // the facade can finish normally while reporting a service
                                    // fault in the result. On success, busy is left set in this
                                    // continuation and the user is reloaded through the
                                    // Dispatcher.
                                    if (!task.IsFaulted && !task.Result.IsFaulted)
                                    {
                                        ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");
                                        Dispatcher.BeginInvoke(this.RefreshUserFromFacade);
                                    }
                                    else if (task.Result.ServiceFault is LicenseValidationServiceFault)
                                    {
                                        // License validation failed, show general message
                                        ServiceFaultInfoHandler.AddFault(
                                            "DeviceServiceFault",
                                            new ServiceFaultInfo(ServiceFaultKind.Error, LocalizationResource.DeviceAndNumbersViewModel_LicenseValidationFault_General));
                                        // A license fault gets the general localized message under
                                        // DeviceServiceFault instead of the generic handler. Busy
                                        // is cleared here because no reload follows.
                                        this.IsBusyAddingDeviceOrCallId = false;
                                    }
                                    else
                                    {
                                        // Any other service fault goes to the facade's known and
                                        // unknown fault handler, tagged with the command type
                                        // name.
                                        CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(
                                            task.Result.ServiceFault,
                                            nameof(AddDeviceTypeWithCategoryToUserCommand));

                                        // Only set busy to false on command process result because binding will take some time to populate the UI
                                        // (namely the device/number input and device type combobox) and will enable the add device/number button too early
                                        this.IsBusyAddingDeviceOrCallId = false;
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                    }

                    // Adding a number needs typed input, a site on the user and a selected device
                    // type. Without all three this block is skipped, and only the shared device
                    // type block above can have acted.
                    if (!string.IsNullOrEmpty(this.InputNumber) && this.Model.Site != null && deviceTypeWithCategory != null)
                    {
                        this.IsBusyAddingDeviceOrCallId = true;

                        // Only set busy to false on command process result because binding will take some time to populate the UI
                        // (namely the device/number input and device type combobox) and will enable the add device/number button too early

                        // for shared device we need the pin typed imediatly for service to be able to enable detection
                        var deviceTypeEnum = this.GetDeviceTypeEnum();

                        // For the shared-with-user-extension type, when a PIN confirmation exists,
                        // the PIN is written to the model and the user is saved first.
                        // nonUserUpdate is true only while Model.Pin is assigned and is reset
                        // right after.
                        if (deviceTypeEnum == DeviceTypeEnum.SharedWithUserExtension && this.PinCreateConfirmation != null)
                        {
                            this.nonUserUpdate = true;
                            this.Model.Pin = this.Pin;
                            this.nonUserUpdate = false;

                            // UpdateUser runs on a long-running task. The task waits for the
                            // update and this thread waits for the task, so the address below is
                            // linked only after the PIN has been saved or the save has failed.
                            Task setPinTask = Task.Factory.StartNew(
                                () =>
                                {
                                    UserFacade.Instance
                                        .UpdateUser(
                                            this.Model,
                                            exception =>
                                            {
                                                {
                                                    // A device-address-in-use fault gets a localized
                                                    // message under CallIdServiceFault, and the callback
                                                    // returns true to mark it handled. Every other
                                                    // exception goes to the user facade's generic
                                                    // handler.
                                                    if (exception is FaultException<DeviceAddressInUseServiceFault>)
                                                    {
                                                        var deviceAddressFailureMessage = this.resourceManager.GetStringSafe("UserDetailsViewModel_UpdateUser_DeviceAddressInUseServiceFault");
                                                        ServiceFaultInfoHandler.AddFault(
                                                            "CallIdServiceFault",
                                                            new ServiceFaultInfo(ServiceFaultKind.Error, deviceAddressFailureMessage));
                                                        return true;
                                                    }
                                                }

                                                return UserFacade.Instance.HandleKnownAndUnknownExceptions(exception, nameof(IUserFacade.UpdateUser));
                                            }
                                         ).Wait();
                                },
                                TaskCreationOptions.LongRunning);
                            Task.WaitAll(setPinTask);
                        }

                        DeviceAddressModel deviceAddress = null;

                        if (deviceTypeWithCategory != null)
                        {
                            // Looks for an address that already exists in the full list with the
                            // same device type id and the same input number. SingleOrDefault gives
                            // null when there is none and throws if more than one matches, so at
                            // most one such address is expected.
                            deviceAddress = this.deviceAddressesFull
                               .Where(item => item.DeviceTypeWithCategory.Id == deviceTypeWithCategory.Id)
                               .SingleOrDefault(item => item.InputNumber == this.InputNumber);
                        }

                        if (deviceAddress == null)
                        {
                            // A number not found under this device type is created and connected
                            // to the user in a single step by AddAndConnectDeviceAddress.
                            this.AddAndConnectDeviceAddress(deviceTypeWithCategory);
                        }
                        else
                        {
                            // For an existing address, the edited number fields are copied over
                            // only when they are shown and not empty. For example, an empty
                            // LocalNumber keeps the stored local number and does not clear it.
                            if (this.CanShowNumberFields)
                            {
                                if (this.CanShowLocalNumber && !string.IsNullOrEmpty(this.LocalNumber))
                                {
                                    deviceAddress.LocalNumber = this.LocalNumber;
                                }

                                if (this.CanShowPublicNumber && !string.IsNullOrEmpty(this.PublicNumber))
                                {
                                    deviceAddress.PublicNumber = this.PublicNumber;
                                }

                                if (this.CanShowNumberAddress && !string.IsNullOrEmpty(this.NumberAddress))
                                {
                                    deviceAddress.NumberAddress = this.NumberAddress;
                                }
                            }

                            // Links the existing address to the user and site. On success the
                            // fault is cleared and the user is reloaded, with busy still set. On
                            // failure busy is cleared here, since no reload follows.
                            SystemSetupFacade.Instance
                                .AddDeviceAddressToUser(
                                    deviceAddress.Id,
                                    this.Model.Id,
                                    this.Model.Site,
                                    exception => this.HandleModuleServiceFault("DeviceServiceFault", exception, nameof(ISystemSetupFacade.AddDeviceAddressToUser)))
                                .ContinueWith(task =>
                                    {
                                        if (!task.IsFaulted)
                                        {
                                            ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");
                                            Dispatcher.BeginInvoke(this.RefreshUserFromFacade);
                                        }
                                        else
                                        {
                                            // Only set busy to false on command process result because binding will take some time to populate the UI
                                            // (namely the device/number input and device type combobox) and will enable the add device/number button too early
                                            this.IsBusyAddingDeviceOrCallId = false;
                                        }
                                    }, TaskScheduler.FromCurrentSynchronizationContext());
                        }
                    }
                },
                () => this.CanAddDeviceOrDeviceType);

            // Removes a device address from the user. When the address belongs to the service
            // named "Axess" (case-insensitive), the user may first be logged out of it. CanExecute
            // allows removing the main address only when it is the user's only one. For example, a
            // main address among three is blocked, while a single main address can be removed.
            this.DeleteDeviceAddressCommand = new DelegateCommand<DeviceAddressModel>(
                deviceAddress =>
                {
                    if (deviceAddress != null && this.Model.Site != null)
                    {
                        this.IsBusyAddingDeviceOrCallId = true;

                        // The logout steps apply only when AvailabilityInfo is neither -1 nor 9
                        // and the address's category service matches "Axess". Any other address
                        // goes straight to the removal call.
                        if (!this.Model.AvailabilityInfo.OneOf(-1, 9) &&
                            deviceAddress.DeviceTypeWithCategory.Category.Service.Equals("Axess", StringComparison.OrdinalIgnoreCase))
                        {
                            ////ask for logged in user

                            var isLoggedIn = true;
                            // Set only when the device connection query below fails. When set, the
                            // removal is abandoned after the warning dialog is shown.
                            var preventUnloggingRmMessage = false;

                            try
                            {
                                // Blocks on the query for the user logged in on this address.
                                // isLoggedIn ends up true only when the query is not faulted and
                                // reports this user's id. If the query throws, the initial true
                                // value is kept.
                                LoggedInUserByDeviceAddressQueryResult loginResponse = CommandFacade.SendQuery<LoggedInUserByDeviceAddressQueryResult>(new LoggedInUserByDeviceAddressQuery
                                {
                                    DeviceAddressId = deviceAddress.Id
                                }).Result;

                                isLoggedIn = !loginResponse.IsFaulted && loginResponse.UserId == this.Model.Id;
                            }
                            catch
                            {
                                // ignored
                            }

                            ////Show force logout user go and wait for ack
                            try
                            {
                                // When a force logout is possible, the button is locked and the
                                // waiting message is shown before the logout notification is
                                // published. This thread waits for the publish to finish. A failed
                                // publish resets the force logout state, and any exception is
                                // swallowed so the removal still goes ahead.
                                if (isLoggedIn && this.ForceLogoutIsAvailable)
                                {
                                    this.ForceLogoutIsLocked = true;
                                    this.ForceLogoutCommand.RaiseCanExecuteChanged();
                                    this.ForceLogoutMessage = this.resourceManager.GetStringSafe("Users.DevicesAndNumbers.ForceLogoutWaitingForResponse");

                                    CommandFacade.Instance
                                        .SendCommand(
                                            new PublishNotificationCommand
                                            {
                                                Notification = ForceLogoutNotification.Requested(this.Model.Id)
                                            },
                                            exception => CommandFacade.Instance.HandleKnownAndUnknownExceptions(exception, "ForceLogout")
                                        )
                                        .ContinueWith(
                                            task =>
                                            {
                                                if (task.IsFaulted || task.Result.IsFaulted)
                                                {
                                                    this.ResetForceLogout();
                                                }
                                            }).Wait();
                                }
                            }
                            catch
                            {
                                // ignored
                            }

                            try
                            {
                                if (isLoggedIn)
                                {
                                    // Queries the user's device connections for the address's
                                    // number and service, limited to the Alert capability. It
                                    // blocks until the query finishes, and a faulted task or
                                    // result is turned into an exception so the catch below
                                    // handles every failure the same way.
                                    var queryDeviceConnectionTask =
                                        CommandFacade.SendQuery<UserDeviceConnectionCommandQueryResult>(new UserDeviceConnectionCommandQuery
                                        {
                                            UserId = deviceAddress.User.Id,
                                            NumberAddress = deviceAddress.NumberAddress,
                                            Service = deviceAddress.DeviceTypeWithCategory.Category.Service,
                                            Mode = UserDeviceConnectionCommandQuery.ModeEnum.All,
                                            AvailabilityCapabilities = new string[] { "Alert" }, // search only for Alert devices (not runners)
                                            LoggedInDeviceIdentifiers = new string[] { }
                                        });

                                    queryDeviceConnectionTask.Wait();

                                    if (queryDeviceConnectionTask.IsFaulted || queryDeviceConnectionTask.Result.IsFaulted)
                                    {
                                        throw new Exception();
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // On failure, the removal is stopped. The busy flag is cleared and
                                // the warning dialog is shown through the Dispatcher, because this
                                // code runs on whatever thread executed the command.
                                preventUnloggingRmMessage = true;

                                Dispatcher.BeginInvoke(
                                    () =>
                                    {
                                        this.IsBusyAddingDeviceOrCallId = false;

                                        CommonDialogHelpers.ShowInformationDialog(
                                            () => "Warning",
                                            () => "Unable to logout user from device. Please try again or contact your system administrator.",
                                            ModalDialogIconType.Warning);
                                    });
                            }

                            if (preventUnloggingRmMessage)
                            {
                                return;
                            }
                        }

                        // Removes the address from the user and site. The fault callback turns a
                        // device-address-in-use fault into a detailed message, and any other
                        // exception goes to HandleModuleServiceFault.
                        SystemSetupFacade.Instance
                            .RemoveDeviceAddressFromUser(
                                deviceAddress.Id,
                                this.Model.Id,
                                this.Model.Site,
                                exception =>
                                {
                                    {
                                        // The fault's Reason is cast to
                                        // DeviceAddressInUseReasonModel to pick the message.
                                        // Reasons not listed in the switch get the general
                                        // localized in-use message.
                                        if (exception is FaultException<DeviceAddressInUseServiceFault> ex)
                                        {
                                            string deviceAddressFailureMessage = string.Empty;

                                            switch ((DeviceAddressInUseReasonModel)ex.Detail.Reason)
                                            {
                                                case DeviceAddressInUseReasonModel.MessagingGroups:
                                                {
                                                        // With group details, the names are joined into the
                                                        // localized template. For example, groups named A
                                                        // and B give the text "A, B".
                                                        if (ex.Detail.MessagingGroups.Any())
                                                        {
                                                            IEnumerable<string> messagingGroupNames = ex.Detail.MessagingGroups.Select(item => item.Name);
                                                            deviceAddressFailureMessage = string.Format(
                                                                CultureInfo.CurrentUICulture,
                                                                this.resourceManager.GetStringSafe("UserDetailsViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup_WithDetails"),
                                                                string.Join(", ", messagingGroupNames));
                                                        }
                                                        else
                                                        {
                                                            deviceAddressFailureMessage = this.resourceManager.GetStringSafe(
                                                                "UserDetailsViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault_ByMessagingGroup");
                                                        }
                                                        break;
                                                }

                                                case DeviceAddressInUseReasonModel.WorkShiftsOrCatchNetProcedures:
                                                {
                                                        // Builds a multi-line message. Each section appears
                                                        // only when its list has items, and NullAsEmpty lets
                                                        // a null list count as empty. A blank line follows
                                                        // each section.
                                                        var stringBuilder = new StringBuilder();

                                                        stringBuilder.AppendLine($@"The device {deviceAddress.InputNumber} is used in assignments in Unite Assign.");

                                                        if (ex.Detail.WorkShifts.NullAsEmpty().Any())
                                                        {
                                                            stringBuilder.AppendLine("In the following work shift(s):");

                                                            foreach (var workShift in ex.Detail.WorkShifts)
                                                            {
                                                                var shiftParent = $@"{workShift.AssignmentArea.Organization.ParentName}/{workShift.AssignmentArea.Organization.Name}";
                                                                // A base shift is labelled with the location/event
                                                                // text and any other shift with its name. For
                                                                // example, parent North, unit Ward 3 and shift Night
                                                                // give "North/Ward 3: Night".
                                                                var shiftLabel = workShift.IsBase ? $@"{shiftParent}: location/event assignments" : $@"{shiftParent}: {workShift.Name}";

                                                                stringBuilder.AppendLine(shiftLabel);
                                                            }

                                                            stringBuilder.AppendLine();
                                                        }

                                                        if (ex.Detail.AssignmentAreasWhereActive.NullAsEmpty().Any())
                                                        {
                                                            stringBuilder.AppendLine("In the active work shift of the following unit(s):");

                                                            foreach (var assignmentArea in ex.Detail.AssignmentAreasWhereActive)
                                                            {
                                                                var areaLabel = $@"{assignmentArea.Organization.ParentName}/{assignmentArea.Organization.Name}";

                                                                stringBuilder.AppendLine(areaLabel);
                                                            }

                                                            stringBuilder.AppendLine();
                                                        }

                                                        if (ex.Detail.CatchNetProcedures.NullAsEmpty().Any())
                                                        {
                                                            stringBuilder.AppendLine("In the catch net of the following unit(s):");

                                                            foreach (var catchNetProcedure in ex.Detail.CatchNetProcedures)
                                                            {
                                                                var areaLabel = $"{catchNetProcedure.Organization.ParentName}/{catchNetProcedure.Organization.Name}: {catchNetProcedure.Event.Name}";

                                                                stringBuilder.AppendLine(areaLabel);
                                                            }

                                                            stringBuilder.AppendLine();
                                                        }

                                                        deviceAddressFailureMessage = stringBuilder.ToString();
                                                        break;
                                                }

                                                default:
                                                {
                                                        deviceAddressFailureMessage = this.resourceManager.GetStringSafe("UserDetailsViewModel_DeleteDeviceAddress_DeviceAddressInUseServiceFault");
                                                        break;
                                                }
                                            }
                                            // The built message replaces any earlier
                                            // DeviceServiceFault entry for display. Returning true
                                            // tells the facade that the exception was handled
                                            // here.
                                            ServiceFaultInfoHandler.AddFault("DeviceServiceFault", new ServiceFaultInfo(ServiceFaultKind.Error, deviceAddressFailureMessage));
                                            return true;
                                        }
                                    }

                                    return this.HandleModuleServiceFault("DeviceServiceFault", exception, nameof(ISystemSetupFacade.RemoveDeviceAddressFromUser));
                                })
                            .ContinueWith(
                                task => Dispatcher.BeginInvoke(() =>
                                    {
                                        // Busy is cleared after every outcome. Only a successful
                                        // removal clears the fault and reloads the user, the
                                        // address list (with no filter) and the device type list,
                                        // because the freed number may now fit other device types.
                                        this.IsBusyAddingDeviceOrCallId = false;

                                        if (!task.IsFaulted)
                                        {
                                            ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");
                                            this.RefreshUserFromFacade();
                                            this.RefreshDeviceAddresses(null);
                                            this.RefreshDeviceTypeWithCategories();
                                        }
                                    }));
                    }
                },
                deviceAddress => !deviceAddress.IsUserMainDeviceAddress || this.Model.DeviceAddresses.Count == 1);

            // Removes a shared device type from the user. This command has no CanExecute and does
            // not set busy before the call, but its failure paths clear busy.
            this.DeleteDeviceTypeWithCategoryCommand =
                new DelegateCommand<DeviceTypeWithCategoryModel>(commandParameter =>
                {
                    if (commandParameter != null && this.Model.Site != null)
                    {
                        CommandFacade.Instance
                            .SendCommand(new RemoveDeviceTypeWithCategoryFromUserCommand
                            {
                                UserId = this.Model.Id,
                                DeviceTypeWithCategoryIds = new List<int> { commandParameter.Id }
                            },
                            exception => this.HandleModuleServiceFault("DeviceServiceFault", exception, "RemoveDeviceTypeFromUser"))
                            .ContinueWith(
                                task =>
                                {
                                    if (!task.IsFaulted && !task.Result.IsFaulted)
                                    {
                                        ServiceFaultInfoHandler.RemoveFault("DeviceServiceFault");
                                        Dispatcher.BeginInvoke(this.RefreshUserFromFacade);
                                    }
                                    else
                                    {
                                        // A user-in-use fault lists the units with active
                                        // assignments. Each organization id is looked up in the
                                        // cache, the names are collected with WhenAll and joined
                                        // one per line, and the result is stored under
                                        // DeviceServiceFault.
                                        if (task.Result.ServiceFault is UserInUseServiceFault userInUseServiceFault)
                                        {
                                            Task
                                                .WhenAll(userInUseServiceFault.OrganizationsWithActiveAssignments.Select(orgIds =>
                                                    CacheFacade.Instance.Organizations.Find(orgIds)
                                                        .ContinueWith(t => t.Result.Name)))
                                                .ContinueWith(t =>
                                                {
                                                    var message =
                                                        "The device type " + commandParameter.Name + " is used in assignments in Unite Assign." + Environment.NewLine +
                                                        "In the active work shift of the following unit(s):" + Environment.NewLine +
                                                        string.Join(Environment.NewLine, t.Result);
                                                    ServiceFaultInfoHandler.AddFault("DeviceServiceFault", new ServiceFaultInfo(ServiceFaultKind.Error, message));
                                                    this.IsBusyAddingDeviceOrCallId = false;
                                                });
                                        }
                                        else
                                        {
                                            // Other service faults go to the generic handler,
                                            // tagged with the command type name, and busy is
                                            // cleared because no reload follows.
                                            CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(
                                            task.Result.ServiceFault,
                                            nameof(RemoveDeviceTypeWithCategoryFromUserCommand));

                                            // Only set busy to false on command process result because binding will take some time to populate the UI
                                            // (namely the device/number input and device type combobox) and will enable the add device/number button too early
                                            this.IsBusyAddingDeviceOrCallId = false;
                                        }
                                    }
                                }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });

            // Makes the given address the user's main one. No fault callback is passed, and the
            // continuation clears busy and reloads the user whatever the outcome.
            this.SetMainDeviceAddressForUserCommand = new DelegateCommand<DeviceAddressModel>(
                deviceAddress =>
                {
                    if (deviceAddress != null && this.Model.Site != null)
                    {
                        this.IsBusyAddingDeviceOrCallId = true;

                        SystemSetupFacade.Instance
                            .SetMainDeviceAddressForUser(
                                deviceAddress.Id,
                                this.Model.Id,
                                this.Model.Site)
                            .ContinueWith(
                                task =>
                                    Dispatcher.BeginInvoke(() =>
                                    {
                                        this.IsBusyAddingDeviceOrCallId = false;
                                        this.RefreshUserFromFacade();
                                    }));
                    }
                });
            // Locks the button and raises CanExecuteChanged at once so it disables before the
            // publish, then shows the waiting message. A failed publish resets the force logout
            // state and reports the fault. The lock is not released here on success, and the
            // acknowledgement handler below updates the message.
            this.ForceLogoutCommand = new DelegateCommand(
                async () =>
                {
                    this.ForceLogoutIsLocked = true;
                    this.ForceLogoutCommand.RaiseCanExecuteChanged();
                    this.ForceLogoutMessage = this.resourceManager.GetStringSafe("Users.DevicesAndNumbers.ForceLogoutWaitingForResponse");

                    await CommandFacade.Instance
                        .SendCommand(
                            new PublishNotificationCommand
                            {
                                Notification = ForceLogoutNotification.Requested(this.Model.Id)
                            },
                            exception => CommandFacade.Instance.HandleKnownAndUnknownExceptions(exception, "ForceLogout")
                        )
                        .ContinueWith(task =>
                        {
                            if (task.IsFaulted || task.Result.IsFaulted)
                            {
                                this.ResetForceLogout();
                                CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault, nameof(PublishNotificationCommand));
                            }
                        });
                },
                () => !this.ForceLogoutIsLocked);

            // Binds the address and device type views to their collections. This has to happen
            // before the View events are hooked further down.
            this.deviceAddressViewSource.Source = this.deviceAddresses;
            this.deviceTypeWithCategoryViewSource.Source = this.deviceTypeWithCategories;

            // The DeviceAddressDeleted, DeviceAddressUpdated and DeviceAddressAdded topics refresh
            // the device type list and re-read the user's own addresses, because which types the
            // filter offers depends on the addresses that exist.
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                    this.RereadUserDeviceAddresses();
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressUpdated 3151B694-9B0D-4CDC-83D7-D401D9CB49C2",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                    this.RereadUserDeviceAddresses();
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                    this.RereadUserDeviceAddresses();
                });

            // A new device type does not change the user's addresses, so only the type list is
            // refreshed. Update and delete of a type also re-read the user's addresses, which
            // carry the type.
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryAdded 05CD595B-0C91-48C5-9E35-DA4111981B4C",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryUpdated B9ABB7EE-F8C8-4A69-90C3-EA30135280F7",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                    this.RereadUserDeviceAddresses();
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceTypeWithCategoryDeleted FC1FF812-4B81-4B4F-BEA7-5982A2E866CC",
                data =>
                {
                    this.RefreshDeviceTypeWithCategories();
                    this.RereadUserDeviceAddresses();
                });

            // These four subscriptions reload the searchable address list with no filter whenever
            // addresses are added, whether one at a time, as personal ones or as shared ones, or
            // deleted.
            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressAdded 858C22BD-CE3A-44FA-AE7F-3CFF688BF69E",
                data =>
                {
                    this.RefreshDeviceAddresses(null);
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "PersonalDeviceAddressesAdded 68811A83-2224-46B9-92B2-6E1927B07E33",
                data =>
                {
                    this.RefreshDeviceAddresses(null);
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "SharedDeviceAddressesAdded 9DA362EB-20E6-4FB5-B871-E14111037DA3",
                data =>
                {
                    this.RefreshDeviceAddresses(null);
                });

            PublishSubscribeFacade.Instance.Subscribe(
                "DeviceAddressDeleted 06E0F9C7-CF5C-4B87-9B2E-27B5CA4DE142",
                data =>
                {
                    this.RefreshDeviceAddresses(null);
                });

            // Needs a loaded user with a site, because the badge is fetched for that site. A
            // fetched badge joins the available list only when it is not already listed and not
            // functional.
            PublishSubscribeFacade.Instance.Subscribe(
                "RtlsBadgeAdded 2AE2B009-9340-4609-B4A7-3157191F151B",
                data =>
                {
                    if (this.Model == null || this.Model.Site == null)
                    {
                        return;
                    }

                    var notification = RtlsBadgeNotification.Parse(data);
                    var rtlsBadgeId = notification.BadgeId;

                    SystemSetupFacade.Instance.GetRtlsBadge(rtlsBadgeId, this.Model.Site).ContinueWith(
                        task =>
                        {
                            if (task.IsFaulted)
                            {
                                return;
                            }

                            if (this.rtlsBadges.All(item => item.Id != task.Result.Id) && !task.Result.IsFunctional)
                            {
                                this.rtlsBadges.Add(task.Result);
                            }
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
                });

            // A deleted badge is removed from the available list if it is there. The user's badge
            // list is not changed by this handler.
            PublishSubscribeFacade.Instance.Subscribe(
                "RtlsBadgeDeleted 5F7B6879-FF8E-4C51-B22E-723A4FEE7758",
                data =>
                {
                    var rtlsBadgeId = RtlsBadgeNotification.Parse(data).BadgeId;
                    var rtlsBadge = this.rtlsBadges.FirstOrDefault(item => item.Id == rtlsBadgeId);

                    if (rtlsBadge != null)
                    {
                        this.rtlsBadges.Remove(rtlsBadge);
                    }
                });

            // A badge linked to any user stops being available. The user's list is reloaded only
            // when the notification names this user and the badge is not listed yet. The reload
            // replaces the whole list and keeps only badges that are not functional.
            PublishSubscribeFacade.Instance.Subscribe(
                "RtlsBadgeAddedToUser 95390DA9-F2EA-4479-90F6-2F35E1B801C5",
                data =>
                {
                    var notification = RtlsBadgeNotification.Parse(data);
                    var rtlsBadge = this.rtlsBadges.FirstOrDefault(item => item.Id == notification.BadgeId);

                    if (rtlsBadge != null)
                    {
                        this.rtlsBadges.Remove(rtlsBadge);
                    }

                    if (this.Model == null || !notification.UserId.HasValue || this.Model.Id != notification.UserId.Value || this.userRtlsBadges.Any(item => item.Id == notification.BadgeId))
                    {
                        return;
                    }

                    SystemSetupFacade.Instance.GetRtlsBadgesByUser(this.Model).ContinueWith(
                        task =>
                        {
                            if (task.IsFaulted)
                            {
                                return;
                            }

                            this.userRtlsBadges.Clear();
                            this.userRtlsBadges.AddRange(task.Result.Where(badge => !badge.IsFunctional));
                        },
                        TaskScheduler.FromCurrentSynchronizationContext());
                });

            // When the badge is in this view's user list, it is removed from there only if the
            // notification names this user. In either case it is put back in the available list if
            // missing. An unknown badge is fetched for the user's site and added when it is still
            // not listed.
            PublishSubscribeFacade.Instance.Subscribe(
                "RtlsBadgeRemovedFromUser EA937806-1FD7-4AB4-8545-6284BA2A3BA2",
                data =>
                {
                    var notification = RtlsBadgeNotification.Parse(data);
                    var userBadge = this.userRtlsBadges.FirstOrDefault(item => item.Id == notification.BadgeId);

                    if (userBadge != null)
                    {
                        if (this.Model != null
                            && notification.UserId.HasValue
                            && this.Model.Id == notification.UserId.Value)
                        {
                            this.userRtlsBadges.Remove(userBadge);
                        }

                        if (this.rtlsBadges.All(item => item.Id != notification.BadgeId))
                        {
                            this.rtlsBadges.Add(userBadge);
                        }
                    }
                    else if (this.Model != null && this.Model.Site != null)
                    {
                        SystemSetupFacade.Instance
                            .GetRtlsBadge(
                                notification.BadgeId,
                                this.Model.Site)
                            .ContinueWith(
                                task =>
                                {
                                    if (task.IsFaulted)
                                    {
                                        return;
                                    }

                                    if (this.rtlsBadges.All(item => item.Id != notification.BadgeId))
                                    {
                                        this.rtlsBadges.Add(task.Result);
                                    }
                                },
                                TaskScheduler.FromCurrentSynchronizationContext());
                    }
                });

            // Ignores acknowledgements for other users. An accepted one shows each device as
            // "Platform - Model", so platform X with model Y becomes "X - Y". A rejected one only
            // changes the message.
            PublishSubscribeFacade.Instance.Subscribe(
                "ForceLogoutAcknowledged 3B7C03AC-32A7-47D5-A6EB-9C883CBBC9CF",
                data =>
                {
                    var notification = ForceLogoutNotification.Parse(data);
                    if (notification.UserId != this.Model?.Id)
                    {
                        return;
                    }

                    if (notification.AcknowledgeStatus == ForceLogoutNotification.AcknowledgeStatusEnum.Accepted)
                    {
                        this.ForceLogoutMessage = this.resourceManager.GetStringSafe("Users.DevicesAndNumbers.ForceLogoutAccepted");
                        if (notification.DeviceResults != null && notification.DeviceResults.Any())
                        {
                            this.ForceLogoutDeviceStatus =
                                notification.DeviceResults.Select(x => x.Platform + " - " + x.Model).ToList();
                        }
                    }

                    if (notification.AcknowledgeStatus == ForceLogoutNotification.AcknowledgeStatusEnum.Rejected)
                    {
                        this.ForceLogoutMessage = this.resourceManager.GetStringSafe("Users.DevicesAndNumbers.ForceLogoutRejected");
                    }
                });

            // Copies the pushed availability into the model for the matching user only. The delete
            // command reads this value to decide whether to try the logout steps first.
            PublishSubscribeFacade.Instance.Subscribe(
                "UserAvailabilityInfoUpdated 30F7F7E8-3C0C-4B42-A6E6-76D8EA8988A2",
                data =>
                {
                    var notification = UserNotification.Parse(data);
                    if (this.Model?.Id != notification.UserId)
                    {
                        return;
                    }

                    this.Model.AvailabilityInfo = notification.AvailabilityInfo.Value;
                });

            // When an address becomes current, the number properties are re-raised so the view
            // shows its values. refreshNumberAddressFromDeviceAddress is set just before
            // NumberAddress is notified. The add command is re-evaluated even when the current
            // item becomes null.
            this.deviceAddressViewSource.View.CurrentChanged += (sender, args) =>
            {
                if (this.deviceAddressViewSource.View.CurrentItem != null)
                {
                    this.OnPropertyChanged(() => this.CanEditNumberFields);
                    this.OnPropertyChanged(() => this.CanShowNumberFields);
                    this.OnPropertyChanged(() => this.PublicNumber);
                    this.OnPropertyChanged(() => this.LocalNumber);
                    this.refreshNumberAddressFromDeviceAddress = true;
                    this.OnPropertyChanged(() => this.NumberAddress);
                }

                this.AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
            };
            // Accepts every item, so the list shows whatever RefreshDeviceAddresses loaded.
            this.deviceAddressViewSource.Filter += (o, eventArgs) =>
            {
                eventArgs.Accepted = true;
            };

            this.deviceTypeWithCategoryViewSource.View.CurrentChanged += (sender, args) =>
            {
                // The category watermark appears only when a number is typed and no device type is
                // selected. In every other case it is cleared to null.
                this.DeviceTypeWaterMark = this.deviceTypeWithCategoryViewSource.View.CurrentItem == null && !string.IsNullOrEmpty(this.InputNumber)
                    ? this.resourceManager.GetStringSafe("UserDetailsViewModel_SelectCategoryType")
                    : null;

                // A device address can be edited only while a device type is selected. The
                // properties that depend on the selected type are raised after it.
                this.CanEditDeviceAddress = this.deviceTypeWithCategoryViewSource.View.CurrentItem != null;

                // OnPropertyChanged will execute later, so TextChanged will raise with correct (new) CanShowPublicNumber value
                this.OnPropertyChanged(() => this.CanEditDeviceAddress);
                this.OnPropertyChanged(() => this.NumberAddressLabel);
                this.OnPropertyChanged(() => this.ShowSharedFields);
                this.OnPropertyChanged(() => this.CanShowPublicNumber);
                this.OnPropertyChanged(() => this.CanShowNumberAddress);
                this.OnPropertyChanged(() => this.CanShowLocalNumber);
                this.OnPropertyChanged(() => this.CanShowNumberFields);
                this.OnPropertyChanged(() => this.IsCurrentDeviceShared);
                this.OnPropertyChanged(() => this.IsCurrentDeviceSmart);
                this.OnPropertyChanged(() => this.UserNumberAddress);
                this.OnPropertyChanged(() => this.InputNumber);
                this.OnPropertyChanged(() => this.LocalNumber);
                this.OnPropertyChanged(() => this.PublicNumber);
                this.OnPropertyChanged(() => this.NumberAddress);

                // if the user has not been loaded the command has not been registered yet
                this.AddNumberOrDeviceTypeCommand?.RaiseCanExecuteChanged();
                this.OnPropertyChanged(() => this.CanAddDeviceOrDeviceType);

                // RaiseCanExecuteChanged of AddNumberOrDeviceTypeCommand is needed because the command updates a flag
                // telling other parts of the View/ViewModel that this number instance is already assigned to the current user
                this.AddNumberOrDeviceTypeCommand.RaiseCanExecuteChanged();
            };
            // Decides which device types the combobox offers for the number being entered. It
            // rejects the excluded type, rejects every type for a site number, keeps the user
            // within one module, and then matches the share kind to NumberType.
            this.deviceTypeWithCategoryViewSource.Filter += (sender, args) =>
            {
                var deviceTypeWithCategory = args.Item as DeviceTypeWithCategoryModel;

                // Items that are not DeviceTypeWithCategoryModel are let through.
                if (deviceTypeWithCategory == null)
                {
                    args.Accepted = true;
                    return;
                }

                // exclude unknown device type
                if (deviceTypeWithCategory.DeviceType.Id == Guid.Parse("F11C11EF-6A67-4070-A351-157260396F56"))
                {
                    args.Accepted = false;
                    return;
                }

                // A site number offers no device types at all, which leaves the combobox empty.
                if (this.NumberType == DeviceAddressKindModel.Site)
                {
                    args.Accepted = false;
                    return;
                }

                // limit device types by module: 1. device address category's module; 2. shared device types' module
                var userDeviceAddressModule = this.userModel.MainDeviceAddress != null
                    ? this.userModel.MainDeviceAddress.DeviceTypeWithCategory.Category.Module
                    : this.userModel.SharedDeviceTypeWithCategories.FirstOrDefault()?.Category?.Module;

                // limit dts by existing assignments
                // it happens that a personal number/device is assigned two times under different device types
                // additionally a shared device type may be added after the personal device/number - thus 
                var localInputNumber = this.InputNumber;
                // Collects the device types under which the typed number already exists. If there
                // are any, every other type is rejected. For example, when 1234 exists under type
                // 5, type 5 is kept and type 7 is dropped. An unknown number adds no limit.
                var existingDeviceTypes = this.deviceAddressesFull
                    .Where(device => device.InputNumber.Equals(localInputNumber))
                    .ToList()
                    .Select(da => da.DeviceTypeWithCategory.Id)
                    .Distinct();

                var isExistingDeviceType = (existingDeviceTypes.Any() && !existingDeviceTypes.Contains(deviceTypeWithCategory.Id));

                // main rule
                if ((userDeviceAddressModule != null && deviceTypeWithCategory.Category.Module.Id != userDeviceAddressModule.Id) || isExistingDeviceType)
                {
                    // The module comes from the main address's category, or from the first shared
                    // device type when there is no main address. A type from another module is
                    // rejected. When neither source gives a module, this check does not apply.
                    args.Accepted = false;
                    return;
                }

                // A shared number accepts shared-with-user-extension types. A device-extension
                // number accepts unsmart shared types the user does not have yet. Any other number
                // kind accepts only types that are not shared.
                if (this.NumberType == DeviceAddressKindModel.Shared)
                {
                    args.Accepted = deviceTypeWithCategory.ShareKind == DeviceShareKindModel.SharedWithUserExtension;
                    return;
                }
                else if (this.NumberType == DeviceAddressKindModel.SharedWithDeviceExtension)
                {
                    args.Accepted = deviceTypeWithCategory.ShareKind == DeviceShareKindModel.UnSmartShared &&
                                    this.Model.SharedDeviceTypeWithCategories.All(item => item.Id != deviceTypeWithCategory.Id);
                    return;
                }
                else
                {
                    args.Accepted = deviceTypeWithCategory.ShareKind == DeviceShareKindModel.None;
                    return;
                }
            };

            // The first load runs last, after the filters and handlers are attached, so the
            // initial items are filtered and the current-item handlers see them.
            this.RefreshDeviceAddresses(null);
            this.RefreshDeviceTypeWithCategories();
        }

        #endregion
    }
}
