/*
 * Sets up the main assignment view model when it is constructed. It creates the empty observable
 * collections that the view binds to and wires every command to a handler method of the class,
 * each with a can-execute rule. It also reads the session's claims to decide whether the logged-in
 * user may change other people's assignments. That user id and restriction are copied into static
 * members of RoleAssignmentModel and DeviceWithUserModel, so every instance of those models sees
 * them. In design mode it instead fills the collections with sample shifts, staff, devices, roles,
 * patients and locations so the designer has something to render.
 */
namespace Ascom.Unite.Assign.ApplicationParts.Main {
    using Ascom.Unite.Presentation.ViewModels;
    using Common;
    using Models;
    using Prism.Commands;
    using Prism.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using Unite.UtilityLibrary.Extensions;
    using Presentation.Facades;
    using System.Data;
    using Presentation.Common;
    using Presentation.Facades.Models;

    public partial class MainViewModel : ViewModelBase {
        /// <summary>
        /// Private monitor object; being readonly, the same instance serves as the lock for the
        /// whole lifetime of the view model.
        /// </summary>
        private readonly object refreshLock = new object();
        /// <summary>
        /// Starts as true for every new view model; the constructor never changes it.
        /// </summary>
        private bool warnOnInvalidAssignment = true;

        /// <summary>
        /// Creates the collections before the design-mode block, because that block calls AddRange
        /// on them. The command predicates capture this and read LoggedInUserId and the restriction
        /// flag only when evaluated, so setting those later in the constructor still takes effect.
        /// </summary>
        public MainViewModel() {
            // Must exist before UndoCommand's predicate is queried, since that predicate reads
            // assignmentHistory.IsEmpty.
            this.assignmentHistory = new AssignmentHistory();
            this.WorkShifts = new ObservableCollection<WorkShiftModel>();
            this.Devices = new ObservableCollection<DeviceWithUserModel>();
            this.LocationsWithRoles = new ObservableCollection<LocationWithRolesModel>();
            this.UnitRoles = new ObservableCollection<RoleAssignmentModel>();
            this.LocationRoles = new ObservableCollection<AssignmentRoleModel>();
            this.Staff = new ObservableCollection<DeviceWithUserModel>();
            this.SearchStaff = new ObservableCollection<DeviceWithUserModel>();
            this.SearchDevices = new ObservableCollection<DeviceWithUserModel>();
            // Enabled unless the user is restricted and the target belongs to someone else. A null
            // parameter is allowed. Example: a restricted user with a role assignment held by
            // another user id gets false; an unrestricted user always gets true. This predicate
            // reads the field userCanOnlyHandleItself, while the other commands read the property.
            this.AssignCommand = new DelegateCommand<RoleAssignmentModel>(
                roleAssignmentModel => this.DoAssign(roleAssignmentModel, true),
                r => (!this.userCanOnlyHandleItself || (r == null) || !r.IsAssignedToSomeOneElse(this.LoggedInUserId)));
            // The bulk assign over all locations for a role is available only to users who are not
            // restricted to their own assignments.
            this.AssignAllLocationsForRoleCommand = new DelegateCommand<AssignmentRoleModel>(this.DoAssignAllRoleLocations, r => !this.UserCanOnlyHandleItself);
            // Unlike AssignCommand, a null parameter disables this command. A restricted user may
            // only unassign entries that are not held by someone else.
            this.UnassignCommand = new DelegateCommand<RoleAssignmentModel>(
                roleAssignmentModel => this.DoUnassign(roleAssignmentModel, true),
                r => (r != null) && (!this.UserCanOnlyHandleItself || (!r.IsAssignedToSomeOneElse(this.LoggedInUserId))));
            // Offered, like the bulk assign, only to unrestricted users.
            this.ClearAllLocationsForRoleCommand = new DelegateCommand<AssignmentRoleModel>(this.DoClearAllRoleLocations, r => !this.UserCanOnlyHandleItself);
            // Clearing everything is likewise blocked for restricted users.
            this.ClearAllCommand = new DelegateCommand(this.DoClearAll, () => !this.UserCanOnlyHandleItself);
            // It has no observed properties, so its enabled state updates only when the command's
            // CanExecuteChanged is raised.
            this.UndoCommand = new DelegateCommand(this.DoUndoAssignment, () => !this.assignmentHistory.IsEmpty);
            // Restricted users may edit only the staff entry whose user id matches the logged-in
            // id; unrestricted users may edit any entry.
            this.EditStaffCommand = new DelegateCommand<DeviceWithUserModel>(this.DoEditStaff,
                d => !this.UserCanOnlyHandleItself || (d?.User?.Id == this.LoggedInUserId));
            // The next four commands have no can-execute predicate, so they are always enabled.
            this.ClearStaffAssignmentsCommand = new DelegateCommand<DeviceWithUserModel>(this.DoClearStaffAssignments);
            this.ReplaceStaffAssignmentsCommand = new DelegateCommand<DeviceWithUserModel>(this.DoReplaceStaffAssignments);
            this.SelectStaffFromAssignmentCommand = new DelegateCommand<DeviceWithUserModel>(this.DoSelectStaffFromAssignment);
            this.DeselectStaffAndDeviceCommand = new DelegateCommand(this.DeselectStaffAndDevice);
            // The async lambda is used as a plain Action, so Execute returns before the awaited
            // work finishes.
            this.PartialActivationHelpCommand = new DelegateCommand(async () => await this.ShowPartialActivationDetails());
            // Enabled only when there are no invalid assignments and at least one pending change
            // exists. Example: HasInvalidAssignments false and only WorkShiftChanged true gives
            // enabled; a non-empty PhoneChangeNames alone also enables it. The ObservesProperty
            // calls re-evaluate this whenever one of those properties raises PropertyChanged.
            this.SaveCommand = new DelegateCommand(async () => await this.Save(), () => !this.HasInvalidAssignments &&
                                                                                        (this.AssignmentsChanged ||
                                                                                         this.WorkShiftChanged ||
                                                                                         this.WorkShiftPartiallyActivated ||
                                                                                         !this.PhoneChangeNames.IsNullOrEmpty()))
                                                                                     .ObservesProperty(() => this.HasInvalidAssignments)
                                                                                     .ObservesProperty(() => this.WorkShiftChanged)
                                                                                     .ObservesProperty(() => this.WorkShiftPartiallyActivated)
                                                                                     .ObservesProperty(() => this.AssignmentsChanged)
                                                                                     .ObservesProperty(() => this.PhoneChangeNames);
            // Only assignment changes enable Cancel; shift changes and phone changes do not.
            this.CancelCommand = new DelegateCommand(this.Cancel, () => this.AssignmentsChanged).ObservesProperty(() => this.AssignmentsChanged);
            // Disabled while SaveCommandStartsShift is true, when saving would already start the
            // shift.
            this.ActivateCommand = new DelegateCommand(this.Activate, () => !this.SaveCommandStartsShift).ObservesProperty(() => this.SaveCommandStartsShift);
            this.OpenStaffOverviewCommand = new DelegateCommand(this.DoOpenStaffOverview, () => !this.UserCanOnlyHandleItself);
            // The search text is read when the command executes, not when it is created.
            this.SearchStaffCommand = new DelegateCommand(async () => await this.DoSearchAllStaff(this.SearchStaffText));
            this.SearchDeviceCommand = new DelegateCommand(async () => await this.DoSearchAllDevices(this.SearchDevicesText));
            this.CopyRowCommand = new DelegateCommand<LocationWithRolesModel>(this.DoCopyAssignmentRow);
            // The parameter is ignored by the predicate; pasting depends only on a copied row
            // being held in CurrentLocationRoleCopy.
            this.PasteRowCommand = new DelegateCommand<LocationWithRolesModel>(this.DoPasteAssignmentRow, _ => this.CurrentLocationRoleCopy != null)
                                      .ObservesProperty(() => this.CurrentLocationRoleCopy);
            this.AddRowCommand = new DelegateCommand<LocationWithRolesModel>(lwr => this.DoAddAssignmentRow(lwr));
            this.DeleteRowCommand = new DelegateCommand<LocationWithRolesModel>(this.DoDeleteAssignmentRow);

            // ShellViewModel is resolved at execution time, and a fresh information model is built
            // on each invocation of print or export.
            this.PrintCommand = new DelegateCommand(() => this.ShellViewModel.ShowPrintDialog(this.GetInformationModel()));
            this.ToExcelCommand = new DelegateCommand(() => this.ShellViewModel.ShowExcelExportDialog(this.GetInformationModel()));
            this.BusyWaiter = new BusyWaiter(true);

            // The interval is 1000 ms and the timer is not started here. With no
            // SynchronizingObject set, Elapsed is raised on a thread-pool thread, so the handler
            // runs off the UI thread.
            this.saveShiftTimer = new System.Timers.Timer(1000);
            this.saveShiftTimer.Elapsed += this.OnSaveShiftTimerEvent;

            // The session is read only at run time; the designer has no logged-in session.
            if (!this.InDesignMode) {
                this.LoggedInUserId = ClaimsIdentitySessionManager.Current.UserId;
                // The user is restricted unless some claim has the service claim type and a value
                // beginning with "AssignEveryOne". Example: no claims at all gives true
                // (restricted); a claim value "AssignEveryOneInUnit" gives false. StartsWith with
                // a single string argument compares using the current culture.
                this.UserCanOnlyHandleItself = !ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(item => item.Type == "urn:claim:unite/service" &&
                                                                                                                             item.Value.StartsWith("AssignEveryOne"));

                // These are static members, so the values apply to all instances of both model
                // types, and the most recently constructed view model sets them.
                RoleAssignmentModel.LoggedInUserId = DeviceWithUserModel.LoggedInUserId = this.LoggedInUserId;
                RoleAssignmentModel.UserCanOnlyHandleItself = DeviceWithUserModel.UserCanOnlyHandleItself = this.UserCanOnlyHandleItself;
            }

            // A separate check rather than an else; this block and the one above never both run
            // while InDesignMode stays the same.
            if (this.InDesignMode) {

                // Sample data for the designer starts here; none of it is used at run time.
                this.AssignmentArea = new AssignmentAreaModel { Id = 1, Name = "Unit A Area" };
                this.WorkShifts.AddRange(new[] {
                    new WorkShiftModel { Id = 1, IsActive = true, IsBase = false, IsChanged = true, Name = "Morning", WorkShiftKind = WorkShiftKind.Consecutive },
                    new WorkShiftModel { Id = 2, IsActive = false, IsBase = false, IsChanged = false, Name = "Afternoon", WorkShiftKind = WorkShiftKind.Consecutive },
                    new WorkShiftModel { Id = 3, IsActive = false, IsBase = false, IsChanged = false, Name = "Night", WorkShiftKind = WorkShiftKind.Consecutive }
                });
                // Assigns the backing field rather than the property, so the property setter does
                // not run.
                this.selectedWorkShift = this.WorkShifts[0];
                // Marking assignments as changed makes Save and Cancel render as enabled in the
                // designer.
                this.AssignmentsChanged = true;
                var deviceTypes = new[] {
                    new DeviceTypeWithCategoryModel { Id = 1, DeviceType = new DeviceTypeModel { Id = new Guid("{87935EDB-2C57-4F91-B4C8-15DE45973219}"), Name = "Ascom Myco" } },
                    new DeviceTypeWithCategoryModel { Id = 2, DeviceType = new DeviceTypeModel { Id = new Guid("{11C9E337-0C11-4247-B069-3C07B8B734B0}"), Name = "d62 Messenger" } }
                };
                // Each tuple holds a device address, a user and a badge. The first three addresses
                // are Shared and the last three Functional, and their Ids 1 to 3 repeat across the
                // two kinds.
                var add = new[] {
                    Tuple.Create (new DeviceAddressModel { Id = 1, Kind = DeviceAddressKindModel.Shared, User = new UserModel {IsHidden = true, CallId = "100"}, DeviceTypeWithCategory = deviceTypes[0], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 1, CallId = "100", FirstName ="Carl", LastName="Lewis",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 1, BadgeId = "GF6743"}),
                    Tuple.Create (new DeviceAddressModel { Id = 2, Kind = DeviceAddressKindModel.Shared, User = new UserModel {IsHidden = true, CallId = "101"}, DeviceTypeWithCategory = deviceTypes[0], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 2, CallId = "101", FirstName ="April", LastName="Summer",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 2, BadgeId = "NR2076"}),
                    Tuple.Create (new DeviceAddressModel { Id = 3, Kind = DeviceAddressKindModel.Shared, User = new UserModel {IsHidden = true, CallId = "102"}, DeviceTypeWithCategory = deviceTypes[0], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 3, CallId = "102", FirstName ="Lea", LastName="Panagioupoulos",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 3, BadgeId = "UR3973"}),

                    Tuple.Create (new DeviceAddressModel { Id = 1, Kind = DeviceAddressKindModel.Functional, User = new UserModel {CallId = "200", FirstName = "Aron", LastName="Presley"}, DeviceTypeWithCategory = deviceTypes[1], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 4, CallId = "103", FirstName ="Helen", LastName="Janikowski",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 4, BadgeId = "WP1856"}),
                    Tuple.Create (new DeviceAddressModel { Id = 2, Kind = DeviceAddressKindModel.Functional, User = new UserModel {CallId = "201", FirstName = "Camilla", LastName="Brown"}, DeviceTypeWithCategory = deviceTypes[1], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 5, CallId = "104", FirstName ="Priscilla", LastName="Presley",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 5, BadgeId = "CX9851"}),
                    Tuple.Create (new DeviceAddressModel { Id = 3, Kind = DeviceAddressKindModel.Functional, User = new UserModel {CallId = "202", FirstName = "April", LastName="Winters"}, DeviceTypeWithCategory = deviceTypes[1], Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95}},
                                  new UserModel { Id = 6, CallId = "105", FirstName ="Orwille", LastName="Frampton",
                                      CompetenceTitle = new CompetenceTitleModel { Level = 1, Abbreviation="RN"}, Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 }}, new RtlsBadgeModel { Id = 6, BadgeId = "HL4861"})
                };

                // Only the first two users get their device address linked, so the sample shows
                // users both with and without their own device.
                add[0].Item2.DeviceAddresses.Add(add[0].Item1);
                add[1].Item2.DeviceAddresses.Add(add[1].Item1);
                // Skip(2) keeps tuples at index 2 to 5, giving four devices built from the address
                // alone. Staff below gets all six, built with their user and badge.
                this.Devices.AddRange(add.Skip(2).Select(tuple => new DeviceWithUserModel(tuple.Item1)));
                this.Staff.AddRange(add.Select(tuple => new DeviceWithUserModel(tuple.Item1, tuple.Item2, tuple.Item3)));
                // Six roles: the first four are Location roles and the last two are Unit roles.
                this.assignmentRoles = new[] {
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Location, Name = "Primary" },
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Location, Name = "Primary Backup" },
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Location, Name = "Aide" },
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Location, Name = "Aide Backup" },
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Unit, Name = "Charge Nurse" },
                    new AssignmentRoleModel { AssignmentRoleType = AssignmentRoleTypeEnumModel.Unit, Name = "Shift Supervisor" }
                }.ToList();
                // Each unit role is wrapped in a RoleAssignmentModel with null as its second
                // argument, giving the two unit-level rows.
                this.UnitRoles.AddRange(this.assignmentRoles.Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Unit).Select(role => new RoleAssignmentModel(role, null)));
                // The four location roles, shared by every sample location row below.
                var roleMain = this.assignmentRoles.Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location).ToList();
                this.LocationRoles.AddRange(roleMain);
                // Sample patient records attached to some of the location rows below.
                var patients = new[] {
                    new PatientDemographicsDataModel { FirstName = "Isuki", MiddleName = "Komokui", LastName = "Togokama", BirthDate = new DateTime(1976, 4, 21), State = PatientInformationStateEnumModel.Admitted, Status = PatientInformationStatusTypeModel.Occupied,
                           Gender = new PatientInformationGenderDataModel { Text = "Female", Type = PatientInformationGenderTypeEnumModel.Female}},
                    new PatientDemographicsDataModel { FirstName = "Madz", MiddleName = "Goran", LastName = "Carlson", BirthDate = new DateTime(1952, 7, 8), State = PatientInformationStateEnumModel.Admitted, Status = PatientInformationStatusTypeModel.Occupied,
                           Gender = new PatientInformationGenderDataModel { Text = "Male", Type = PatientInformationGenderTypeEnumModel.Male}},
                    new PatientDemographicsDataModel { FirstName = "Helena", MiddleName = "Majgull", LastName = "Eriksson Svensson", BirthDate = new DateTime(1963, 11, 30), State = PatientInformationStateEnumModel.Admitted, Status = PatientInformationStatusTypeModel.Occupied,
                           Gender = new PatientInformationGenderDataModel { Text = "Female", Type = PatientInformationGenderTypeEnumModel.Female}},
                    new PatientDemographicsDataModel { FirstName = "Iggy", MiddleName = "", LastName = "Pop", BirthDate = new DateTime(1973, 5, 14), State = PatientInformationStateEnumModel.Admitted, Status = PatientInformationStatusTypeModel.Occupied,
                           Gender = new PatientInformationGenderDataModel { Text = "Male", Type = PatientInformationGenderTypeEnumModel.Male}}
                };

                // The second constructor argument is 0 on room rows and 1 on the bed and toilet
                // rows that follow each room. IsNewGroup is set true on every room after the
                // first, and patients[0] appears on two rows.
                this.LocationsWithRoles.AddRange(new[] {
                    new LocationWithRolesModel(false, 0, null, new LocationModel { Kind = LocationKindModel.Room, Name = "Corridor A" }, roleMain, patients[0]) { IsNewGroup = false },
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Toilet, Name = "Toilet A" }, roleMain, null),
                    new LocationWithRolesModel(false, 0, null, new LocationModel { Kind = LocationKindModel.Room, Name = "Room 100" }, roleMain, patients[0]) { IsNewGroup = true },
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Bed, Name = "Bed 100" }, roleMain, patients[1]),
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Toilet, Name = "Toilet 100" }, roleMain, null),
                    new LocationWithRolesModel(false, 0, null, new LocationModel { Kind = LocationKindModel.Room, Name = "Room 101" }, roleMain, patients[2]) { IsNewGroup = true },
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Bed, Name = "Bed 101" }, roleMain, null),
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Toilet, Name = "Toilet 101" }, roleMain, null),
                    new LocationWithRolesModel(false, 0, null, new LocationModel { Kind = LocationKindModel.Room, Name = "Room 102" }, roleMain, null) { IsNewGroup = true },
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Bed, Name = "Bed 102" }, roleMain, patients[3]),
                    new LocationWithRolesModel(false, 1, null, new LocationModel { Kind = LocationKindModel.Toilet, Name = "Toilet 102" }, roleMain, null)
                });

                // First() would throw on an empty collection, but Staff holds six entries at this
                // point. The backing field is set directly, as with the work shift.
                this.selectedStaff = this.Staff.First();
            }
        }
    }
}
