namespace Ascom.AssignmentReport.Presentation.Module.WPF.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Ascom.Unite.Presentation.Facades.Models;
    using Ascom.Unite.UtilityLibrary.Comparers;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// The assignment model for data grid.
    /// </summary>
    public class AssignmentModelForDataGrid : NotificationModel
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentModelForDataGrid"/> class.
        /// </summary>
        public AssignmentModelForDataGrid()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentModelForDataGrid"/> class.
        /// </summary>
        /// <param name="locationDescription">
        /// The location description.
        /// </param>
        public AssignmentModelForDataGrid(string locationDescription)
        {
            this.LocationDescription = locationDescription;
        }

        #endregion

        #region Public Properties
        
        /// <summary>
        /// Gets the location id.
        /// </summary>
        public int LocationId { get; private set; }

        /// <summary>
        /// Gets the location description.
        /// </summary>
        public string LocationDescription { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether indicates whether is swung.
        /// </summary>
        public bool IsSwung { get; set; }

        /// <summary>
        /// Gets the warning message shown when IsSwung is true.
        /// </summary>
        public string UnswungWarning { get; private set; }

        /// <summary>
        /// Gets the level 1 user and call id.
        /// </summary>
        public string Level1UserAndCallId { get; private set; }

        /// <summary>
        /// Gets the level 1 events.
        /// </summary>
        public string Level1Events { get; private set; }

        /// <summary>
        /// Gets the level 2 user and call id.
        /// </summary>
        public string Level2UserAndCallId { get; private set; }

        /// <summary>
        /// Gets the level 2 events.
        /// </summary>
        public string Level2Events { get; private set; }

        /// <summary>
        /// Gets the level 3 user and call id.
        /// </summary>
        public string Level3UserAndCallId { get; private set; }

        /// <summary>
        /// Gets the level 3 events.
        /// </summary>
        public string Level3Events { get; private set; }

        /// <summary>
        /// Gets the level 4 user and call id.
        /// </summary>
        public string Level4UserAndCallId { get; private set; }

        /// <summary>
        /// Gets the level 4 events.
        /// </summary>
        public string Level4Events { get; private set; }
        #endregion

        #region Methods

        /// <summary>
        /// The from locations with events and active assignments.
        /// </summary>
        /// <param name="allAssignOrganizations">All assign organizations.</param>
        /// <param name="selectedOrganization">The selected organization.</param>
        /// <param name="locationsWithEvents">
        /// The locations with events.
        /// </param>
        /// <param name="activeAssignmentsResultModel">
        /// The active assignments result model.
        /// </param>
        /// <param name="indent">
        /// The indent.
        /// </param>
        /// <param name="userIdToFilterOut">
        /// The user id to filter out.
        /// </param>
        /// <param name="hideEmptyBranches">if set to <c>true</c> [hide empty branches].</param>
        /// <param name="showLocationAssignments">If true show assignments made directly to a location.</param>
        /// <param name="showEventAssignments">If true show assignments made in terms of events.</param>
        /// <param name="staffFilter">List of users used to filter results.</param>
        /// <param name="eventFilter">The event filter.</param>
        /// <param name="roleFilter">The role filter.</param>
        /// <param name="eventCount">The event count.</param>
        /// <param name="assignmentCount">The assignment count.</param>
        /// <returns>
        /// The <see cref="IEnumerable{AssignmentModelForDataGrid}" />.
        /// </returns>
        internal static IEnumerable<AssignmentModelForDataGrid> FromLocationWithEventsAndActiveAssignments(
            List<OrganizationModel> allAssignOrganizations,
            OrganizationModel selectedOrganization,
            ICollection<LocationWithEventModel> locationsWithEvents,
            ActiveAssignmentsResultModel activeAssignmentsResultModel,
            int indent,
            int userIdToFilterOut,
            bool hideEmptyBranches,
            bool showLocationAssignments,
            bool showEventAssignments,
            List<Tuple<int, int>> staffFilter,
            List<int> eventFilter,
            List<int> roleFilter,
            out int eventCount,
            out int assignmentCount)
        {
            // Both counts are reset first so that every location at this level, and its children,
            // can be added into them.
            eventCount = 0;
            assignmentCount = 0;
            var result = new List<AssignmentModelForDataGrid>();
            // Assignments on the base work shift are the only ones the location and event switches
            // below can hide; other work shifts always pass those two checks.
            var baseWorkShiftId = activeAssignmentsResultModel.BaseWorkShift.Id;

            // Natural sort keeps numbered names in numeric order, for example "Room 2" before
            // "Room 10".
            foreach (var locWithEvents in locationsWithEvents.OrderBy(loc => loc.Name, new NaturalSortComparer()))
            {
                var assignmentsCountInCurrentLocation = 0;

                // Each nesting level indents the name by three spaces, so indent 2 gives six
                // leading spaces.
                var locationModel = new AssignmentModelForDataGrid(string.Empty.PadLeft(indent * 3) + locWithEvents.Name)
                {
                    LocationId = locWithEvents.Id
                };
                // Swing state is set before the location row is copied into any extra rows, which
                // inherit its IsSwung value.
                locationModel.SetSwingProperties(allAssignOrganizations, selectedOrganization, locWithEvents);
                var locationRows = new List<AssignmentModelForDataGrid> { locationModel };

                // On the base work shift, an override passes only if event assignments are shown,
                // and a non-override passes only if location assignments are shown. Empty staff,
                // event and role filters match everything, and a userIdToFilterOut of zero keeps
                // all users.
                var locationAssignments = activeAssignmentsResultModel.UserAssignments
                    .Where(ua => ua.LocationId == locWithEvents.Id
                    && locWithEvents.Events.Any(e => e.Id == ua.EventId)
                    && (showLocationAssignments || ua.WorkShiftId != baseWorkShiftId || ua.IsOverride)
                    && (showEventAssignments || ua.WorkShiftId != baseWorkShiftId || !ua.IsOverride)
                    && (!staffFilter.Any() || staffFilter.Any(f => f.Item1 == ua.UserId && f.Item2 == ua.DeviceAddressId))
                    && (!eventFilter.Any() || eventFilter.Contains(ua.EventId))
                    && (!roleFilter.Any() || roleFilter.Contains(ua.AssignmentRoleId))
                    && (userIdToFilterOut == 0 || userIdToFilterOut == ua.UserId))
                    .Select(ua => CreateLocationAssignment(ua, locWithEvents, activeAssignmentsResultModel.WorkshiftAssignmentsSmall))
                    .Where(la => la != null)
                    .OrderBy(la => la.UserAndCallId)
                    .ThenBy(la => la.Event.Name)
                    .GroupBy(la => la.UserAndCallIdDeviceAddressId);

                foreach (var locationAssignment in locationAssignments)
                {
                    // All entries in a group share the same display text, so the first one
                    // supplies the name shown at every level.
                    var firstAssignment = locationAssignment.First();
                    assignmentsCountInCurrentLocation++;
                    // Each escalation level fills the first row at this location whose column for
                    // that level is still empty, and adds a row only when none is free. Levels can
                    // therefore stack up unevenly across rows, and levels outside 1 to 4 are
                    // dropped.
                    foreach (var levelGroup in locationAssignment.GroupBy(a => a.DisplayLevel))
                    {
                        // Event names are de-duplicated and joined with commas, for example "Fire,
                        // Fall".
                        var events = string.Join(", ", levelGroup.Select(item => item.Event.Name).Distinct());
                        var level = levelGroup.Key;
                        
                        if (level == 1)
                        {
                            var model = locationRows.FirstOrDefault(item => string.IsNullOrEmpty(item.Level1UserAndCallId));
                            if (model == null)
                            {
                                model = new AssignmentModelForDataGrid()
                                {
                                    LocationId = locWithEvents.Id,
                                    IsSwung = locationModel.IsSwung
                                };
                                locationRows.Add(model);
                            }

                            model.Level1UserAndCallId = firstAssignment.UserAndCallId;
                            model.Level1Events = events;
                        }
                        else if (level == 2)
                        {
                            var model = locationRows.FirstOrDefault(item => string.IsNullOrEmpty(item.Level2UserAndCallId));
                            if (model == null)
                            {
                                model = new AssignmentModelForDataGrid()
                                {
                                    LocationId = locWithEvents.Id,
                                    IsSwung = locationModel.IsSwung
                                };
                                locationRows.Add(model);
                            }

                            model.Level2UserAndCallId = firstAssignment.UserAndCallId;
                            model.Level2Events = events;
                        }
                        else if (level == 3)
                        {
                            var model = locationRows.FirstOrDefault(item => string.IsNullOrEmpty(item.Level3UserAndCallId));
                            if (model == null)
                            {
                                model = new AssignmentModelForDataGrid()
                                {
                                    LocationId = locWithEvents.Id,
                                    IsSwung = locationModel.IsSwung
                                };
                                locationRows.Add(model);
                            }

                            model.Level3UserAndCallId = firstAssignment.UserAndCallId;
                            model.Level3Events = events;
                        }
                        else if (level == 4)
                        {
                            var model = locationRows.FirstOrDefault(item => string.IsNullOrEmpty(item.Level4UserAndCallId));
                            if (model == null)
                            {
                                model = new AssignmentModelForDataGrid()
                                {
                                    LocationId = locWithEvents.Id,
                                    IsSwung = locationModel.IsSwung
                                };
                                locationRows.Add(model);
                            }

                            model.Level4UserAndCallId = firstAssignment.UserAndCallId;
                            model.Level4Events = events;
                        }
                    }
                }

                // Child locations are built first so that their counts can decide whether this
                // branch is shown.
                var childrenList = FromLocationWithEventsAndActiveAssignments(
                        allAssignOrganizations,
                        selectedOrganization,
                        locWithEvents.Locations,
                        activeAssignmentsResultModel,
                        indent + 1,
                        userIdToFilterOut,
                        hideEmptyBranches,
                        showLocationAssignments,
                        showEventAssignments,
                        staffFilter,
                        eventFilter,
                        roleFilter,
                        out var childrenEventCount,
                        out var childrenAssignmentCount);

                // A location is listed only if it or its children have events. When empty branches
                // are hidden, it also needs at least one assignment in itself or below.
                if (locWithEvents.Events.Count + childrenEventCount > 0)
                {
                    if (!hideEmptyBranches || assignmentsCountInCurrentLocation + childrenAssignmentCount > 0)
                    {
                        result.AddRange(locationRows);
                    }
                }

                // Child rows follow the parent's rows, so the grid reads as a tree even when the
                // parent row itself is left out.
                if (childrenEventCount > 0)
                {
                    if (!hideEmptyBranches || childrenAssignmentCount > 0)
                    {
                        result.AddRange(childrenList);
                    }
                }

                assignmentCount += assignmentsCountInCurrentLocation + childrenAssignmentCount;
                eventCount += locWithEvents.Events.Count + childrenEventCount;
            }

            // A level with no events at all, or with no assignments while empty branches are
            // hidden, is emptied, so the caller receives nothing from it.
            if (eventCount == 0 || hideEmptyBranches && assignmentCount == 0)
            {
                result.Clear();
            }


            return result;
        }

        /// <summary>
        /// Marks the location as swung when its current organization differs from the selected one.
        /// A location with no current organization counts as belonging to the selected one.
        /// </summary>
        public void SetSwingProperties(List<OrganizationModel> allAssignOrganizations,
            OrganizationModel selectedOrganization, LocationWithEventModel locWithEvents)
        {
            var activeOrganization = locWithEvents.CurrentOrganization ?? selectedOrganization;
            IsSwung = activeOrganization.Id != selectedOrganization.Id;

            // Falls back to the text "<unknown>" when the active organization is not found in the
            // list.
            var workingOrganizationName = allAssignOrganizations.FirstOrDefault(o => o.Id == activeOrganization.Id)?.Name ?? "<unknown>";
            // Only the named location row carries the warning text. The extra rows created for
            // further assignments have no description, so their warning stays empty.
            UnswungWarning = IsSwung && !LocationDescription.IsNullOrEmpty()
                ? $"This location currently belongs to unit {workingOrganizationName}.\r\nNo alerts will be received due to these assignments."
                : string.Empty;

            this.OnPropertyChanged(nameof(IsSwung), nameof(UnswungWarning));
        }

        private static LocationAssignment CreateLocationAssignment(
            UserAssignmentLiteModel ua,
            LocationWithEventModel locWithEvents,
            IEnumerable<WorkShiftAssignmentSmallModel> workshiftAssignmentsSmall)
        {
            // The device address match is preferred; the user match is tried only when no entry
            // has that device address.
            var workShiftAssignment =
                workshiftAssignmentsSmall.FirstOrDefault(
                    wsa => wsa.DeviceAddress != null
                    && wsa.DeviceAddress.Id == ua.DeviceAddressId)
                ?? workshiftAssignmentsSmall.FirstOrDefault(
                    wsa => wsa.User.Id == ua.UserId);

            // Returns null when no work shift assignment matches, and the caller filters those
            // out.
            if (workShiftAssignment != null)
            {
                var model = new LocationAssignment
                {
                    UserAndCallId = GetUserAndCallId(workShiftAssignment.User, workShiftAssignment.DeviceAddress),
                    UserId = workShiftAssignment.User.Id,
                    DisplayLevel = ua.Level + 1,
                    Event = locWithEvents.Events.First(e => e.Id == ua.EventId)
                };

                // Adding the device address id to the name string makes the grouping key unique
                // per device, for example "Ann 123" plus 7 gives "Ann 1237"; a missing device
                // address adds 0.
                model.UserAndCallIdDeviceAddressId = model.UserAndCallId + (workShiftAssignment.DeviceAddress?.Id ?? 0);

                return model;
            }

            return null;
        }

        
        /// <summary>
        /// The get user and call id.
        /// </summary>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <param name="deviceAddress">
        /// The device address.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private static string GetUserAndCallId(UserModel user, DeviceAddressModel deviceAddress)
        {
            var sb = new StringBuilder();

            // For a hidden user, the name shown is the current user of the device; if there is
            // none, only the call id is written.
            var acceptedUser = (user.IsHidden ? deviceAddress?.CurrentUser : user);

            if (acceptedUser != null)
            {
                sb.Append(acceptedUser.FirstName);
                if (!string.IsNullOrEmpty(acceptedUser.MiddleName))
                {
                    sb.Append(" ");
                    sb.Append(acceptedUser.MiddleName);
                }

                if (!string.IsNullOrEmpty(acceptedUser.LastName))
                {
                    sb.Append(" ");
                    sb.Append(acceptedUser.LastName);
                }

                // A trailing space separates the name from the call id that follows.
                sb.Append(" ");
            }

            // The call id comes from the device address when there is one, otherwise from the
            // user's first shared device address, otherwise it is left empty.
            sb.Append(deviceAddress?.User.CallId ?? user.SharedDeviceAddresses.NullAsEmpty().FirstOrDefault()?.User.CallId ?? string.Empty);

            return sb.ToString();
        }
        #endregion

        /// <summary>
        /// Describes an assignment to a location.
        /// </summary>
        private class LocationAssignment
        {
            /// <summary>
            /// Gets or sets the user and call id.
            /// </summary>
            public string UserAndCallId { get; set; }

            /// <summary>
            /// Gets or sets the user id.
            /// </summary>
            public int UserId { get; set; }

            /// <summary>
            /// Gets or sets the user and call id device address id.
            /// </summary>
            public string UserAndCallIdDeviceAddressId { get; set; }

            /// <summary>
            /// Gets or sets the display level.
            /// </summary>
            public int DisplayLevel { get; set; }
          
            /// <summary>
            /// Gets or sets the event.
            /// </summary>
            public EventLiteModel Event { get; set; }
        }
    }
}
