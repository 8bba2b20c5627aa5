/*
 * Builds and queries the main view's grid of locations and their role assignments for the shell's
 * current unit. LoadLocationsWithRoles fetches the unit's locations, the hidden location ids, the
 * Location-type roles and each location's events, then refills LocationsWithRoles with room rows,
 * bed and toilet rows, and rows for beds or toilets without a listed parent room; it also picks
 * locationForUnitRoleAssignments. LoadAssignmentRoles sorts all roles and splits them into
 * UnitRoles and LocationRoles. The lookup helpers scan the role assignments of those rows, and of
 * UnitRoles, by user, device, location, patient info or invalid flag. Both loaders wrap any
 * failure in InitializeViewModelException.
 */
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.DotNet;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
    public partial class MainViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Filled by LoadAssignmentRoles with one RoleAssignmentModel per Unit-type role, and
        /// scanned by GetInvalidAssignments.
        /// </summary>
        public ObservableCollection<RoleAssignmentModel> UnitRoles { get; }
        /// <summary>
        /// Filled by LoadAssignmentRoles with the Location-type roles in SortOrder order.
        /// </summary>
        public ObservableCollection<AssignmentRoleModel> LocationRoles { get; }

        private async Task LoadLocationsWithRoles()
        {
            try
            {
                LocationsWithRoles.Clear();

                // ToList gives a list the bed and toilet filter below can remove entries from.
                var locations = (await UniteFacade.Locations.GetLocationsByOrganization(ShellViewModel.CurrentUnit.Id)).ToList();

                var hiddenLocations = (await UniteFacade.Locations.GetHiddenLocations()).ToList();

                var allRoles = await UniteFacade.AssignmentRoles.GetAll();

                var roles = allRoles.Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location)
                                    .OrderBy(role => role.SortOrder)
                                    .ToList();

                // The exception thrown here is caught by the catch below and wrapped again with
                // the load-failure message.
                if (locations.IsNullOrEmpty())
                {
                    throw new InitializeViewModelException("MainView", nameof(LoadLocationsWithRoles), Strings.MainView_NoLocations_Message);
                }

                // Reset so the first qualifying location found in this load is picked, not one
                // left from an earlier load.
                locationForUnitRoleAssignments = null;

                // Iterates over a ToList copy, so removing from locations inside the loop is
                // allowed.
                foreach (var loc in locations.ToList().Where(l => l.Kind.OneOf(LocationKindModel.Bed, LocationKindModel.Toilet)))
                {
                    var events = await UniteFacade.Events.GetEventsByLocation(loc.Id);

                    // A bed or toilet is kept only if one of its events matches an event level, of
                    // any Location role, that is not ForAllAssigned.
                    var isAnyEventLevelChilCallEvent = roles
                        .SelectMany(role => role.EventLevels)
                        .Any(eventLevel => !eventLevel.ForAllAssigned && events.Any(@event => @event.Id == eventLevel.Event.Id));

                    if (!events.Any() || !isAnyEventLevelChilCallEvent)
                    {
                        locations.Remove(loc);
                    }

                    // This check runs even for a bed or toilet just removed, so any bed or toilet
                    // with events can win before any room is looked at.
                    if (events.Any() && locationForUnitRoleAssignments is null)
                    {
                        locationForUnitRoleAssignments = loc;
                    }
                }

                // Holds only the beds and toilets that passed the filter; children are removed
                // from it as rooms claim them.
                var bedsAndToilets = locations.Where(loc => loc.Kind.OneOf(LocationKindModel.Bed, LocationKindModel.Toilet)).ToList();

                // Seeds IsNewGroup for the first row of beds or toilets without a listed parent
                // room; it is true only when rooms are expanded.
                var newGroup = expandRooms;

                // Rooms and other non-bed, non-toilet locations, ordered by name with
                // NaturalSortComparer.
                foreach (var location in locations.Except(bedsAndToilets).OrderBy(l => l.Name,new NaturalSortComparer()).ToList())
                {
                    var events = await UniteFacade.Events.GetEventsByLocation(location.Id);

                    var childLocations = bedsAndToilets.Where(loc => loc.ParentId == location.Id).ToList();

                    // A location with neither events nor remaining children gets no row.
                    if (childLocations.Any() || events.Any())
                    {
                        // A location with events can become locationForUnitRoleAssignments even if
                        // the check below gives it no row.
                        if (events.Any() && locationForUnitRoleAssignments is null)
                        {
                            locationForUnitRoleAssignments = location;
                        }

                        var isAnyEventLevelChilCallEvent = roles
                        .SelectMany(role => role.EventLevels)
                        .Any(eventLevel => !eventLevel.ForAllAssigned && events.Any(@event => @event.Id == eventLevel.Event.Id));

                        // A location with children always gets a row; a childless one needs an
                        // event matched by an event level that is not ForAllAssigned.
                        if (isAnyEventLevelChilCallEvent || childLocations.Any())
                        {
                            // Level 0 and a null parent mark a top-level row; the hidden flag
                            // comes from the hidden location id list.
                            var model = new LocationWithRolesModel(hiddenLocations.Contains(location.Id), 0, null, location, roles);

                            model.Initialize(ShellViewModel, UniteFacade);

                            //hide empty line between room and bed
                            model.IsNewGroup = expandRooms && LocationsWithRoles.Any();

                            LocationsWithRoles.Add(model);

                            // Each child is removed from bedsAndToilets after handling, so the
                            // loop after the rooms only sees beds and toilets whose ParentId
                            // matches no listed location.
                            foreach (var childLoc in childLocations.OrderBy(l => l.Name, new NaturalSortComparer()))
                            {
                                // Collapsed rooms fold each child into the room row; expanded
                                // rooms add a level-1 row directly after the parent, also tracked
                                // in the parent's ChildLocationsWithRoles.
                                if (!expandRooms)
                                {
                                    //Add new role model
                                    model.AddAutoAssignedLocation(childLoc);
                                }
                                else
                                {
                                    //Create a new level with its roles
                                    var modelChild = new LocationWithRolesModel(hiddenLocations.Contains(childLoc.Id), 1, model, childLoc, roles);

                                    modelChild.Initialize(ShellViewModel, UniteFacade);

                                    LocationsWithRoles.Add(modelChild);

                                    model.ChildLocationsWithRoles.Add(modelChild);
                                }

                                //Remove from all collection
                                bedsAndToilets.Remove(childLoc);
                            }

                            
                        }
                    }
                }

                // Add all remaining 'Bed' and 'Toilet', that doesn't have a 'Room' parent
                foreach (var bedOrToilet in bedsAndToilets.OrderBy(l => l.Name, new NaturalSortComparer()))
                {
                    // These rows are initialized like room and child rows.
                    var model = new LocationWithRolesModel(hiddenLocations.Contains(bedOrToilet.Id), 0, null, bedOrToilet, roles)
                    {
                        IsNewGroup = newGroup
                    };

                    model.Initialize(ShellViewModel, UniteFacade);

                    // Only the first of these rows can start a new group; all later ones are
                    // false.
                    newGroup = false;

                    LocationsWithRoles.Add(model);
                }
            }
            catch (Exception ex)
            {
                // Uses the unit id in the message, while LoadAssignmentRoles uses the unit name.
                throw new InitializeViewModelException("MainView", nameof(LoadLocationsWithRoles), string.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine + Strings.MainView_LoadLocationsFail_Message, ShellViewModel.CurrentUnit.Id), ex);
            }
        }

        /// <summary>
        /// A null id returns an empty list; otherwise it flattens the roles of every row, child
        /// rows included. Example: userId 5 matches an assignment whose user Id is 5, while a role
        /// with no Assigned gives null and does not match.
        /// </summary>
        private IReadOnlyList<LocationRoleAssignmentModel> FindLocationAssignmentsByUser(int? userId)
        {
            if (!userId.HasValue)
            {
                return new List<LocationRoleAssignmentModel>();
            }

            return LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(r => userId.Equals(r.Assigned?.User?.Id))
                .ToList();
        }

        /// <summary>
        /// Same scan as the user lookup, matching on the assigned device's Id instead.
        /// </summary>
        private IReadOnlyList<LocationRoleAssignmentModel> FindLocationAssignmentsByDevice(int? deviceAddressId)
        {
            if (!deviceAddressId.HasValue)
            {
                return new List<LocationRoleAssignmentModel>();
            }

            return LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(r => deviceAddressId.Equals(r.Assigned?.Device?.Id))
                .ToList();
        }

        /// <summary>
        /// True if any location or unit role assignment has IsInvalid set to true.
        /// </summary>
        private bool CheckForAssignmentsWithoutDevice()
        {
            return GetInvalidAssignments().Any();
        }

        #region Locations with Role assignment

        /// <summary>
        /// Returns the first row, in grid order, whose ContainsLocation is true, or null when none
        /// is.
        /// </summary>
        private LocationWithRolesModel FindLocationWithRoleForLocation(int locationId)
        {
            return LocationsWithRoles
                .FirstOrDefault(loc => loc.ContainsLocation(locationId));
        }

        /// <summary>
        /// Returns the first row whose ContainsPatientInfo is true, or null when none is.
        /// </summary>
        private LocationWithRolesModel FindLocationWithRoleWithPatientInfo(string patientInfoId)
        {
            return LocationsWithRoles
                .FirstOrDefault(loc => loc.ContainsPatientInfo(patientInfoId));
        }

        /// <summary>
        /// Comparing with == true drops roles whose Assigned is null.
        /// </summary>
        private IReadOnlyList<RoleAssignmentModel> GetInvalidAssignments()
        {
            // Role assignment from location hierarchy
            var locationAssignments = LocationsWithRoles
                .SelectMany(lwr => lwr.Roles)
                .Where(x => x.Assigned?.IsInvalid == true)
                .Select(x => x);

            var invalidUnitRolesAssignmentQuery = UnitRoles
                .Where(x => x.Assigned?.IsInvalid == true)
                .Select(x => x);

            // Location assignments come before unit assignments; ToList returns a snapshot that
            // later changes to the collections do not affect.
            return locationAssignments
                .Concat(invalidUnitRolesAssignmentQuery)
                .ToList();
        }

        #endregion Locations with Role assignment

        private async Task<IReadOnlyList<int>> GetEventIdsWithEventOverrides()
        {
            // Only the first base work shift of the assignment area is used.
            var baseWorkShift = (await UniteFacade.WorkShifts.GetWorkShiftsByAssignmentArea(AssignmentArea.Id))
                .FirstOrDefault(ws => ws.IsBase);

            // With no base shift there are no overrides to report.
            if (baseWorkShift is null)
            {
                return new List<int>();
            }

            var currentUserAssignments = (await UniteFacade.UserAssignments.GetUserAssignments(baseWorkShift.Id))
                .ToList();

            // Example: override assignments for events 7, 7 and 9 give [7, 9].
            return currentUserAssignments
                .Where(ua => ua.IsOverride)
                .Select(ua => ua.EventId)
                .Distinct()
                .ToList();
        }

        #endregion Properties

        #region Methods

        #region Tasks

        private async Task LoadAssignmentRoles()
        {
            try
            {
                var roles = await UniteFacade.AssignmentRoles.GetAll();

                // Stored sorted by SortOrder, so UnitRoles and LocationRoles below keep that
                // order.
                assignmentRoles = roles.OrderBy(role => role.SortOrder).ToList();

                if (assignmentRoles.IsNullOrEmpty())
                {
                    throw new InitializeViewModelException("MainView", nameof(LoadAssignmentRoles), Strings.MainView_UnitHasNoRoles_Message);
                }

                // Both collections are cleared and refilled, so repeated loads do not duplicate
                // entries.
                UnitRoles.Clear();

                // Each Unit-type role is wrapped in a RoleAssignmentModel with null as its second
                // argument.
                UnitRoles.AddRange(assignmentRoles
                    .Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Unit)
                    .Select(role => new RoleAssignmentModel(role, null)));

                LocationRoles.Clear();

                LocationRoles.AddRange(assignmentRoles
                    .Where(role => role.AssignmentRoleType == AssignmentRoleTypeEnumModel.Location));
            }
            catch (Exception ex)
            {
                // Any failure, including the empty-roles case, is reported with the current unit's
                // name.
                throw new InitializeViewModelException("MainView", nameof(LoadAssignmentRoles), string.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine + Strings.MainView_LoadAssignmentRolesFail_Message, ShellViewModel.CurrentUnit.Name), ex);
            }
        }

        #endregion Tasks

        #endregion Methods
    }
}
