/*
 * Drives a staff overview dialog in which each staff member of the current unit can be paired with
 * one device and one RTLS badge. Initialize fills the selectable Devices and Badges lists from the
 * facade. Prepare then builds the Staff rows from supplied device-user pairs and matches each
 * row's current device and badge against those lists. A PropertyChanged handler on every row keeps
 * each device and badge selected by at most one row and writes the holding user back onto the
 * selectable entries; Unload removes that handler. Typing search text filters the default
 * collection view of Staff by word prefixes across call ID, badge ID and visible user details.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.UtilityLibrary;
using Ascom.Unite.Assign.Data;

namespace Ascom.Unite.Assign.ApplicationParts.StaffOverview
{
    /// <summary>
    /// Holds the None sentinels, the three bound collections and the search state. In design mode
    /// the constructor fills them with sample rows instead of loading anything.
    /// </summary>
    public class StaffOverviewViewModel : ViewModelBase
    {
        private string _HeaderText;
        private string _searchStaffText;
        private bool showBadgeHeader;
        /// <summary>
        /// Sentinel offered as the first device choice. The handler skips it by reference, so it
        /// never gets a user assigned.
        /// </summary>
        private DeviceAddressModel _noneDevice = new DeviceAddressModel { Id = -1, User = new UserModel { CallId = Strings.NONE }};
        /// <summary>
        /// Badge counterpart of the None device sentinel, also skipped by reference in the handler.
        /// </summary>
        private RtlsBadgeModel _noneBadge = new RtlsBadgeModel { Id = -1, BadgeId = Strings.NONE };

        /// <summary>
        /// Starts true, so the dialog reads as canceled unless other code sets it to false.
        /// </summary>
        public bool WasCanceled { get; set; } = true;

        public StaffOverviewViewModel()
        {
            Staff = new ObservableCollection<UserDeviceBadgeModel>();

            Devices = new ObservableCollection<UserOwnedDevice>();
            Badges = new ObservableCollection<UserOwnedBadge>();

            // Only the designer reaches this branch. At run time the collections stay empty until
            // Initialize and Prepare fill them.
            if (InDesignMode)
            {
                HeaderText = "Staff at Neonatal A";

                var deviceTypes = new[]
                {
                    new DeviceTypeWithCategoryModel
                    {
                        Id = 1,
                        DeviceType = new DeviceTypeModel {Id = new Guid("87935EDB-2C57-4F91-B4C8-15DE45973219"), Name = "Ascom Myco"},
                    },
                    new DeviceTypeWithCategoryModel
                    {
                        Id = 2,
                        DeviceType = new DeviceTypeModel {Id = new Guid("11C9E337-0C11-4247-B069-3C07B8B734B0"), Name = "d62 Messenger"},
                    },
                };

                var deviceUserBadge = new[]
                {
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 1,
                            Kind = DeviceAddressKindModel.Personal,
                            User = new UserModel {IsHidden = true, CallId = "100"},
                            DeviceTypeWithCategory = deviceTypes[0],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 1, CallId = "100", FirstName = "Carl", LastName = "Lewis", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 1, BadgeId = "GF6743"}),
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 2,
                            Kind = DeviceAddressKindModel.Personal,
                            User = new UserModel {IsHidden = true, CallId = "101"},
                            DeviceTypeWithCategory = deviceTypes[0],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 2, CallId = "101", FirstName = "April", LastName = "Summer", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 2, BadgeId = "NR2076"}),
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 3,
                            Kind = DeviceAddressKindModel.Personal,
                            User = new UserModel {IsHidden = true, CallId = "102"},
                            DeviceTypeWithCategory = deviceTypes[0],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 3, CallId = "102", FirstName = "Lea", LastName = "Panagioupoulos", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 3, BadgeId = "UR3973"}),
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 1,
                            Kind = DeviceAddressKindModel.Shared,
                            User = new UserModel {CallId = "200", FirstName = "Aron", LastName = "Presley"},
                            DeviceTypeWithCategory = deviceTypes[1],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 4, CallId = "103", FirstName = "Helen", LastName = "Janikowski", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 4, BadgeId = "WP1856"}),
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 2,
                            Kind = DeviceAddressKindModel.Shared,
                            User = new UserModel {CallId = "201", FirstName = "Camilla", LastName = "Brown"},
                            DeviceTypeWithCategory = deviceTypes[1],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 5, CallId = "104", FirstName = "Priscilla", LastName = "Presley", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 5, BadgeId = "CX9851"}),
                    Tuple.Create(
                        new DeviceAddressModel
                        {
                            Id = 3,
                            Kind = DeviceAddressKindModel.Shared,
                            User = new UserModel {CallId = "202", FirstName = "April", LastName = "Winters"},
                            DeviceTypeWithCategory = deviceTypes[1],
                            Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149},
                        },
                        new UserModel {Id = 6, CallId = "105", FirstName = "Orwille", LastName = "Frampton", CompetenceTitle = new CompetenceTitleModel {Level = 1, Abbreviation = "RN", Name = "Regular Nurse"}, Timestamp = new byte[] {0, 0, 0, 0, 0, 0, 101, 149}},
                        new RtlsBadgeModel {Id = 6, BadgeId = "HL4861"}),
                };

                // Only the first two sample users get their device address added to their own
                // list, so the sample holds both linked and unlinked users.
                deviceUserBadge[0].Item2.DeviceAddresses.Add(deviceUserBadge[0].Item1);
                deviceUserBadge[1].Item2.DeviceAddresses.Add(deviceUserBadge[1].Item1);

                // Design rows are built without the PropertyChanged handler, so selections here
                // are not kept unique.
                Staff.AddRange(deviceUserBadge.Select(tuple => new UserDeviceBadgeModel(new DeviceWithUserModel(tuple.Item1, tuple.Item2, tuple.Item3))));

                Devices.AddRange(new[]
                {
                    new UserOwnedDevice(new DeviceAddressModel {Id = 1, Kind = DeviceAddressKindModel.Personal, CallId = "100"}),
                    new UserOwnedDevice(new DeviceAddressModel {Id = 2, Kind = DeviceAddressKindModel.Personal, CallId = "200"}),
                    new UserOwnedDevice(new DeviceAddressModel {Id = 3, Kind = DeviceAddressKindModel.Personal, CallId = "300"}),
                });

                Badges.AddRange(new[]
                {
                    new UserOwnedBadge(new RtlsBadgeModel{Id = 2, BadgeId = "DG5620"}),
                    new UserOwnedBadge(new RtlsBadgeModel{Id = 3, BadgeId = "LQ3091"}),
                    new UserOwnedBadge(new RtlsBadgeModel{Id = 1, BadgeId = "BP2128"}),
                });
                // Sets the property rather than the field, so the bound badge header shows in the
                // designer.
                ShowBadgeHeader = true;
            }
        }

        /// <summary>
        /// Loads devices before badges. A failure in either skips the rest, logs the exception,
        /// shows an error dialog and returns to the main view. Control goes back to the caller at
        /// the first await, so the lists fill afterwards.
        /// </summary>
        public override async void Initialize(IShellViewModel svm, IUniteFacade facade)
        {
            // Note that 'base()' must be the first invocation in this method!
            base.Initialize(svm, facade);

            try
            {
                // The localized header is formatted with the current unit's name.
                HeaderText = Strings.StaffOverview_Header.Args(ShellViewModel.CurrentUnit.Name);

                await LoadDevices();
                await LoadBadges();
            }
            catch (InitializeViewModelException ex)
            {
                // Load errors arrive wrapped with the view name, method name and a unit-specific
                // message; the inner exception is what gets logged.
                ShellViewModel.History.AddException(ex.InnerException, ex.ViewName, ex.MethodName);
                ShellViewModel.ShowInformationDialog(Strings.StaffOverview_LoadFailed_Title, ex.Message, FeedbackKind.Error);

                ShellViewModel.GoToMain();
            }
            catch (Exception ex)
            {
                // Any other failure, such as one from the header line, is logged under fixed names
                // and shown with a generic message.
                ShellViewModel.History.AddException(ex, "StaffOverviewDialog", nameof(Initialize));
                ShellViewModel.ShowInformationDialog(Strings.StaffOverview_LoadFailed_Title, Strings.StaffOverview_LoadFailed_Message, FeedbackKind.Error);

                ShellViewModel.GoToMain();
            }
        }

        public override void Unload()
        {
            base.Unload();

            // Detaches the handler Prepare attached to each row, so rows no longer push changes
            // into this view model.
            foreach (UserDeviceBadgeModel staffMember in Staff)
            {
                staffMember.PropertyChanged -= HandleUpdatedDeviceOrBadge;
            }
        }

        public ObservableCollection<UserDeviceBadgeModel> Staff { get; }

        public ObservableCollection<UserOwnedDevice> Devices { get; }

        public ObservableCollection<UserOwnedBadge> Badges { get; }

        public string HeaderText
        {
            get => _HeaderText;
            set => SetProperty(ref _HeaderText, value);
        }

        public string SearchStaffText
        {
            get => _searchStaffText;
            set
            {
                SetProperty(ref _searchStaffText, value);
                // Refilters on every set, even when the value did not change.
                FilterList(_searchStaffText, Staff);
            }
        }
        public bool ShowBadgeHeader
        {
            get => showBadgeHeader;
            set => SetProperty(ref showBadgeHeader, value);
        }

        /// <summary>
        /// Expects Devices and Badges to be loaded already. Shared devices and non-personal badges
        /// are found by Id in those lists, and a row whose item is not listed gets null. Personal
        /// devices and badges get a fresh wrapper that is not in the lists. With an empty input no
        /// rows are added, and the header depends only on Badges.
        /// </summary>
        public void Prepare(IReadOnlyList<DeviceWithUserModel> staff)
        {
            foreach (var deviceWithUserModel in staff)
            {
                var userDeviceBadge = new UserDeviceBadgeModel(deviceWithUserModel)
                {
                    SelectedDevice = deviceWithUserModel.IsPersonalDevice ? new UserOwnedDevice(deviceWithUserModel.Device) : Devices.FirstOrDefault(d => d.Device.Id == deviceWithUserModel.Device?.Id),
                    SelectedBadge = deviceWithUserModel.IsPersonalBadge ? new UserOwnedBadge(deviceWithUserModel.Badge) : Badges.FirstOrDefault(b => b.Badge.Id == deviceWithUserModel.Badge?.Id),
                };

                // Attached after the initializer has set the selections, so building the row
                // doesn't fire the handler.
                userDeviceBadge.PropertyChanged += HandleUpdatedDeviceOrBadge;

                Staff.Add(userDeviceBadge);

                // Marks the matching selectable entry as held by this user. A personal wrapper is
                // not in Devices, so it matches only if a listed device has the same Id.
                var selectableDevice = Devices.FirstOrDefault(model => model.Device.Id == userDeviceBadge.SelectedDevice?.Device?.Id);
                if (selectableDevice != null)
                {
                    selectableDevice.User = userDeviceBadge.User;
                }

                var selectableBadge = Badges.FirstOrDefault(model => model.Badge.Id == userDeviceBadge.SelectedBadge?.Badge?.Id);
                if (selectableBadge != null)
                {
                    selectableBadge.User = userDeviceBadge.User;
                }
            }

            // The header shows when any badge is selectable or any row already has one. For
            // example, no loaded badges but one personal badge still gives true.
            showBadgeHeader = Badges.Any() || Staff.Any(s => s.SelectedBadge != null);
        }

        /// <summary>
        /// Runs on any property change of a row. First it clears the same device or badge from
        /// every other row, so each is held by one row at most. For example, if row A picks device
        /// 7 while row B has it, B's SelectedDevice becomes null. Then it rebuilds the User on
        /// every selectable entry from the rows.
        /// </summary>
        private void HandleUpdatedDeviceOrBadge(object sender, PropertyChangedEventArgs e)
        {
            var updatedModel = (UserDeviceBadgeModel) sender;

            if (updatedModel.SelectedDevice != null)
            {
                // Compares by Device.Id, so two different wrappers for the same device count as
                // one.
                var devicesToUnset = Staff.Where(staff => staff != updatedModel && staff.SelectedDevice?.Device?.Id == updatedModel.SelectedDevice.Device.Id);

                foreach (var staff in devicesToUnset)
                {
                    staff.SelectedDevice = null;
                }
            }

            if (updatedModel.SelectedBadge != null)
            {
                var badgesToUnset = Staff.Where(staff => staff != updatedModel && staff.SelectedBadge?.Badge?.Id == updatedModel.SelectedBadge.Badge.Id);

                foreach (var staff in badgesToUnset)
                {
                    staff.SelectedBadge = null;
                }
            }

            // Skips the None sentinel by reference. Every other entry gets the user of the first
            // row holding it, or null when no row does.
            foreach (var selectableDevice in Devices.Where(d => d.Device != _noneDevice))
            {
                var staffMember = Staff.FirstOrDefault(staff => staff.SelectedDevice?.Device?.Id == selectableDevice.Device.Id);
                selectableDevice.User = staffMember?.User;
            }

            // Same rebuild for badges, keyed on Badge.Id.
            foreach (var selectableBadge in Badges.Where(b => b.Badge != _noneBadge))
            {
                var staffMember = Staff.FirstOrDefault(staff => staff.SelectedBadge?.Badge?.Id == selectableBadge.Badge.Id);
                selectableBadge.User = staffMember?.User;
            }
        }

        /// <summary>
        /// Fetches functional and shared device addresses for the current unit. For each one it
        /// then reloads the user and the device type by Id, one call at a time, and replaces the
        /// partial objects in place.
        /// </summary>
        private async Task LoadDevices()
        {
            try
            {
                IEnumerable<DeviceAddressModel> devices = await UniteFacade.DeviceAddresses.GetFunctionalAndSharedWithDeviceExtensionDeviceAddressesByOrganization(ShellViewModel.CurrentUnit.Id);

                // When device-less assignments are allowed, voice addresses are left out of the
                // choices.
                if (DeviceWithUserModel.AllowDeviceLessAssignments)
                {
                    devices = devices.Where(d => d.Kind != DeviceAddressKindModel.Voice);
                }

                foreach (var device in devices)
                {
                    var deviceUser = device.User;
                    var deviceType = device.DeviceTypeWithCategory;
                    // A device with no user or device type throws here, and the catch below wraps
                    // it like any other load error.
                    device.User = await UniteFacade.Users.GetUser(deviceUser.Id);
                    device.DeviceTypeWithCategory = await UniteFacade.DeviceTypes.GetDeviceType(deviceType.Id);
                }

                // With no devices the list stays empty, without even the None entry. Otherwise
                // None comes first, followed by devices sorted by user call ID.
                if (devices.Any())
                {
                    Devices.Add(new UserOwnedDevice(_noneDevice));

                    Devices.AddRange(devices.OrderBy(d => d.User.CallId).Select(d => new UserOwnedDevice(d)));
                }
            }
            catch (Exception ex)
            {
                // Wraps any failure with the view name, method name and a message naming the unit,
                // which Initialize shows to the user.
                throw new InitializeViewModelException("StaffOverviewDialog", nameof(LoadDevices), string.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine + Strings.StaffOverview_LoadDevicesFail_Message, ShellViewModel.CurrentUnit.Name), ex);
            }
        }

        private async Task LoadBadges()
        {
            try
            {
                // Loads every RTLS badge of the current unit's organization.
                var badges = await UniteFacade.RtlsBadges.GetRtlsBadgesByOrganization(ShellViewModel.CurrentUnit.Id);

                // As with devices, None is added first and only when at least one badge exists;
                // the rest are sorted by badge ID.
                if (badges.Any())
                {
                    Badges.Add(new UserOwnedBadge(_noneBadge));

                    Badges.AddRange(badges.OrderBy(b => b.BadgeId).Select(b => new UserOwnedBadge(b)));
                }
            }
            catch (Exception ex)
            {
                throw new InitializeViewModelException("StaffOverviewDialog", nameof(LoadBadges), string.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine + Strings.StaffOverview_LoadBadgesFail_Message, ShellViewModel.CurrentUnit.Name), ex);
            }
        }

        /// <summary>
        /// Always filters the default view of Staff, replacing any earlier filter. Null or empty
        /// text accepts every row.
        /// </summary>
        private void FilterList(string searchStaffText, ObservableCollection<UserDeviceBadgeModel> staff)
        {
            ICollectionView defaultView = CollectionViewSource.GetDefaultView(Staff);
            // There is nothing to filter when no default view exists.
            if (defaultView == null)
            {
                return;
            }

            if (searchStaffText.IsNullOrEmpty())
            {
                defaultView.Filter = obj => true;
            }
            else
            {
                CompareOptions options = AdvancedSearch.GetCompareOptions(CultureInfo.CurrentCulture.CompareInfo, searchStaffText);
                // Splits on spaces and tabs and drops empty pieces, so "ann  rn" gives two parts.
                // Text made only of whitespace gives no parts, and All over no parts accepts every
                // row.
                string[] parts = searchStaffText.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                defaultView.Filter = item => FilterPredicate((UserDeviceBadgeModel) item, parts, options);
            }
        }

        /// <summary>
        /// A row passes only if every search part matches some field. The fields are device call ID
        /// and badge ID, plus, for users who are not hidden, a name, initials, an organization
        /// name, or the competence title name or abbreviation. For example, parts "ann" and "rn"
        /// pass a visible user whose first name starts with Ann and whose title abbreviation is RN,
        /// when the compare options treat that case difference as equal.
        /// </summary>
        public static bool FilterPredicate(UserDeviceBadgeModel item, string[] searchParts, CompareOptions options)
        {
            var compareInfo = CultureInfo.CurrentCulture.CompareInfo;

            // Hidden users can still be found by device call ID and badge ID, but never by their
            // personal details.
            return searchParts.All(text => SomeWordStartsWith(item.SelectedDevice?.Device?.CallId, text, compareInfo, options) ||
                                           SomeWordStartsWith(item.SelectedBadge?.Badge?.BadgeId, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.FirstName, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.LastName, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.MiddleName, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.Initials, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && (item.User?.OrganizationsByName?.Any(orgName => SomeWordStartsWith(orgName, text, compareInfo, options)) ?? false) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.CompetenceTitle?.Name, text, compareInfo, options) ||
                                           !(item.User?.IsHidden ?? false) && SomeWordStartsWith(item.User?.CompetenceTitle?.Abbreviation, text, compareInfo, options));
        }

        /// <summary>
        /// Null or empty text matches nothing. Otherwise it delegates to the word-start check with
        /// the given culture and options.
        /// </summary>
        private static bool SomeWordStartsWith(string text, string pattern, CompareInfo compareInfo, CompareOptions options)
        {
            if (text.IsNullOrEmpty())
            {
                return false;
            }

            return AdvancedSearch.SomeWordBeginsWith(compareInfo, text, pattern, options);
        }
    }
}
