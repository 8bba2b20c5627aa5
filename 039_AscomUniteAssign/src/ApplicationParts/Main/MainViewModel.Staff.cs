/*
 * Loads the current unit's staff cards and keeps the state of each card in step with the role
 * assignments on screen. LoadStaff fetches the unit's users and drops hidden ones. It sorts them
 * by display name, then resolves each card's device, shared devices, badge and units through
 * DereferenceStaff before it replaces Staff. The Find helpers look up cards by user, device or
 * badge id. The Update methods walk the roles in LocationsWithRoles plus UnitRoles to set
 * highlights, invalid flags, assignment counts and needed flags.
 */
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        public ObservableCollection<LocationWithRolesModel> LocationsWithRoles { get; }

        private async Task LoadStaff()
        {
            try
            {
                var newStaff = (await UniteFacade.Users.GetUsersByOrganization(ShellViewModel.CurrentUnit.Id))
                    .Where(user =>
                    {
                        return user.IsHidden == false;
                    })
                    .Select(user => new DeviceWithUserModel(user))
                    .OrderBy(ud => ud.DisplayName, new NaturalSortComparer())
                    .ToList();

                // All cards are resolved at the same time. If any lookup throws, WhenAll throws
                // too and the two lines below never run.
                await Task.WhenAll(newStaff.Select(deviceUser => DereferenceStaff(deviceUser, UniteFacade)));

                // Staff is cleared only after every card is fully resolved, so a failed load
                // leaves the previous list in place.
                Staff.Clear();
                Staff.AddRange(newStaff);
            }
            catch (Exception ex)
            {
                // Wraps any failure from fetching or resolving. The message joins two resource
                // strings and is formatted with the current unit's id.
                throw new InitializeViewModelException("MainView", "LoadStaff", 
                    string.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine + Strings.MainView_LoadStaffFail_Message, ShellViewModel.CurrentUnit.Id),
                    ex);
            }
        }

        /// <summary>
        /// LoadStaff awaits this for every card, so the cards are added to Staff after their
        /// device, badge and unit lookups finish, and exceptions thrown here reach LoadStaff's
        /// catch block.
        /// </summary>
        private async Task DereferenceStaff(DeviceWithUserModel staff, IUniteFacade facade)
        {
            if (staff.User.MainDeviceAddress != null)
            {
                // The device reference is replaced by the fully fetched model, and the next two
                // lines then use its user and device type ids to replace those as well, so this
                // order must hold.
                staff.Device = await facade.DeviceAddresses.GetDeviceAddress(staff.User.MainDeviceAddress.Id);
                staff.Device.User = await facade.Users.GetUser(staff.Device.User.Id);
                staff.Device.DeviceTypeWithCategory = await facade.DeviceTypes.GetDeviceType(staff.Device.DeviceTypeWithCategory.Id);
            }

            var sharedDeviceAddresses = new List<DeviceAddressModel>();
            // NullAsEmpty lets a user with no shared device list loop zero times. Each address is
            // fetched in turn, not in parallel.
            foreach (var deviceAddressId in staff.User.SharedDeviceAddresses.NullAsEmpty().Select(da => da.Id))
            {
                DeviceAddressModel dam = await facade.DeviceAddresses.GetDeviceAddress(deviceAddressId);
                // Addresses the facade returns null for are dropped, so the resulting list can be
                // shorter than the user's list.
                if (dam != null)
                {
                    dam.User = await facade.Users.GetUser(dam.User.Id);
                    // Each shared device records the card's user as its current user.
                    dam.CurrentUser = staff.User;
                    sharedDeviceAddresses.Add(dam);
                }
            }
            staff.User.SharedDeviceAddresses = sharedDeviceAddresses;

            // This lookup goes through the UniteFacade property, not the facade parameter.
            var badge = await UniteFacade.RtlsBadges.GetRtlsBadgeForUser(staff.User.Id);

            // Only a non-functional badge is stored. A functional or missing badge leaves
            // staff.Badge unchanged, so FindStaffWithBadge only finds cards whose badge was stored
            // here.
            if (badge != null && !badge.IsFunctional)
            {
                staff.Badge = badge;
            }

            if (staff.User.Organizations.Any())
            {
                // The card's unit is the first organization id in the user's list.
                // OrganizationsByName keeps the GetUnits order and holds only the names of units
                // whose id the user has.
                staff.Unit = await facade.Organizations.GetOrganization(staff.User.Organizations.First());
                var allOrganizations = await facade.Organizations.GetUnits();
                staff.User.OrganizationsByName = new ObservableCollection<string>(
                    allOrganizations
                    .Where(org => staff.User.Organizations.Contains(org.Id))
                    .Select(org => org.Name)
                 );
            }
        }

        /// <summary>
        /// A null id returns null without searching. Otherwise the first card whose user id matches
        /// is returned, and cards with no user are skipped.
        /// </summary>
        private DeviceWithUserModel FindStaff(int? userId)
        {
            if (userId == null)
            {
                return null;
            }
            else
            {
                return Staff.FirstOrDefault(staff => staff.User?.Id == userId);
            }
        }

        private DeviceWithUserModel FindStaffWithDevice(int? deviceAddressId)
        {
            if (deviceAddressId == null)
            {
                return null;
            }
            else
            {
                return Staff.FirstOrDefault(staff => staff.Device?.Id == deviceAddressId);
            }
        }

        private DeviceWithUserModel FindStaffWithBadge(int? badgeId)
        {
            if (badgeId == null)
            {
                return null;
            }
            else
            {
                return Staff.FirstOrDefault(staff => staff.Badge?.Id == badgeId);
            }
        }

        /// <summary>
        /// Unlike the other finders, this one searches Devices and not Staff.
        /// </summary>
        private DeviceWithUserModel FindFunctionalDevice(int? deviceAddressId)
        {
            if (deviceAddressId == null)
            {
                return null;
            }
            else
            {
                return Devices.FirstOrDefault(device => device.Device?.Id == deviceAddressId);
            }
        }

        private void UpdateClickToSelectTooltip()
        {
            if (selectedStaff != null)
            {
                // A selected staff card wins over a selected device. An empty CallId is shown as
                // the NoPhone text.
                ClickToSelectTooltip = string.Format(Strings.AssignmentView_AssignmentBox_Tooltip, selectedStaff.DisplayName, selectedStaff.CallId.IsNullOrEmpty() ? Strings.NoPhone : selectedStaff.CallId);
            }
            else if (selectedDevice != null)
            {
                ClickToSelectTooltip = string.Format(Strings.AssignmentView_AssignmentBox_Device_Tooltip, selectedDevice.CallId.IsNullOrEmpty() ? Strings.NoPhone : selectedDevice.CallId);
            }
            else
            {
                ClickToSelectTooltip = null;
            }
        }

        private void UpdateHiglightedAssignments(DeviceWithUserModel staffOrDevice)
        {
            foreach (var role in LocationsWithRoles.SelectMany(loc => loc.Roles))
            {
                // Passing null clears every highlight. A role with no assignee compares a null id,
                // so it is never highlighted.
                role.IsHighlighted = staffOrDevice != null && role.Assigned?.User.Id == staffOrDevice.User.Id;
            }

            foreach (var unitRole in UnitRoles)
            {
                unitRole.IsHighlighted = staffOrDevice != null && unitRole.Assigned?.User.Id == staffOrDevice.User.Id;
            }
        }

        private void UpdateStaffInvalidAndAssignedState()
        {
            // Every flag is reset first and then set from the current invalid assignments, so
            // flags from earlier calls never linger.
            var invalidAssignments = GetInvalidAssignments();

            foreach (var staff in Staff)
            {
                staff.IsInvalidAndAssigned = false;
            }

            foreach (var invalidAssignment in invalidAssignments)
            {
                // Several invalid assignments for the same user just set that card's flag more
                // than once.
                var staffWithInvalidAssignment = FindStaff(invalidAssignment.Assigned.User.Id);
                if (staffWithInvalidAssignment != null)
                {
                    staffWithInvalidAssignment.IsInvalidAndAssigned = true;
                }
            }
        }

        private void UpdateStaffNumberOfAssignments()
        {
            // Takes the assignees of all assigned location and unit roles and groups them by user
            // id. For example, user 7 holding two room roles and one unit role forms a group of 3.
            var roles = LocationsWithRoles.SelectMany(loc => loc.Roles).Concat(UnitRoles).Where(role => role.IsAssigned).Select(role => role.Assigned);
            var roleGroups = roles.GroupBy((assignee) => assignee.User.Id).ToList();

            foreach (var staffCard in Staff)
            {
                var staffRoles = roleGroups.FirstOrDefault(grp => grp.Key == staffCard?.User.Id);

                // A card whose user holds no assigned role finds no group and gets 0.
                staffCard.NumberOfAssignments = staffRoles?.Count() ?? 0;
            }
            foreach (var deviceCard in Devices)
            {
                var staffRoles = roleGroups.FirstOrDefault(grp => grp.Key == deviceCard?.User.Id);

                deviceCard.NumberOfAssignments = staffRoles?.Count() ?? 0;
            }
        }

        private void UpdateAssignmentsNeeded(params AssignmentValidationModel[] invalidAssignments)
        {
            // Clears the needed flag on every role before setting it only on the roles passed in.
            // With no arguments, everything is cleared and ShowingNeededAssignments becomes false.
            LocationsWithRoles.SelectMany(loc => loc.Roles).Concat(UnitRoles).ForEach(assignmentModel =>
            {
                assignmentModel.IsNeeded = false;
            });
            invalidAssignments.ForEach(validationModel =>
            {
                validationModel.UnassignedRole.IsNeeded = true;
            });

            ShowingNeededAssignments = invalidAssignments.Any();
        }

        /// <summary>
        /// Like the two properties below, this stores its value through the base class's
        /// SetProperty.
        /// </summary>
        public bool ExpandRooms
        {
            get
            {
                return expandRooms;
            }
            set
            {
                SetProperty(ref expandRooms, value);
            }
        }
        public bool HasInvalidAssignments
        {
            get
            {
                return hasInvalidAssignments;
            }
            set
            {
                SetProperty(ref hasInvalidAssignments, value);
            }
        }

        public LocationWithRolesModel CurrentLocationRoleCopy
        {
            get
            {
                return currentLocationRoleCopy;
            }
            set
            {
                SetProperty(ref currentLocationRoleCopy, value);
            }
        }
    }
}
