/*
 * Recomputes each location's static assignments from the events the location now has, and returns
 * only the locations whose assignments differ. Regular assignments are spread to every event at
 * the location that allows their level. Override assignments are pooled from all locations and
 * shared with every location that has their event. Current and recomputed lists are compared after
 * sorting, and only differing locations are rewritten.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using actual_core = Ascom.Unite;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Models.StaticAssign
{
    public static class StaticAssignmentDomain
    {
        /// <summary>
        /// Every location needs a key in locationToEventsTable, and every event listed there must
        /// be in events, or the lookups throw. A stored model that is found is changed in place.
        /// </summary>
        public static List<StaticAssignmentLocationModel> UpdateMismatchedEventsForAllLocations(List<StaticAssignmentLocationModel> staticAssignments,
            List<EventLiteModel> events,
            List<LocationModel> locations,
            Dictionary<int, List<EventLiteModel>> locationToEventsTable)
        {
            var result = new List<StaticAssignmentLocationModel>();

            // Orders by event id, then level, then user id. A zero result is also the equality
            // test below, so Override is ignored when comparing.
            Func<StaticAssignmentModel, StaticAssignmentModel, int> assignmentCompareFunc = (a1, a2) =>
            {
                if (a1.EventId < a2.EventId) return -1;
                if (a1.EventId > a2.EventId) return 1;
                if (a1.Level < a2.Level) return -1;
                if (a1.Level > a2.Level) return 1;
                return a1.User.Id - a2.User.Id;
            };

            // Keeps one entry per user id for each event and level pair, so a user overridden at
            // two locations counts once.
            var individualAssignments = staticAssignments
                .SelectMany(slam => slam.Assignments)
                .Where(a => a.Override)
                .Where(a => events.Select(ev => ev.Id).Contains(a.EventId))
                .GroupBy(a => Tuple.Create(a.EventId, a.Level))
                .SelectMany(g => g.Select(item => item.User)
                    .Distinct(actual_core.UtilityLibrary.Comparers.Equality.With<UserModel>((x, y) => x.Id == y.Id, x => x.Id))
                    .Select(user => new StaticAssignmentModel{User = user, EventId = g.Key.Item1, Level = g.Key.Item2, Override = true}
                )).ToList();

            foreach (var location in locations)
            {
                var locationModel = location;
                var newModel = new StaticAssignmentLocationModel
                {
                    LocationId = location.Id,
                    Assignments = new List<StaticAssignmentModel>()
                };
                var existingModel = staticAssignments.FirstOrDefault(slam => slam.LocationId == locationModel.Id);

                // A location with no events gets an empty assignment list in the result only if it
                // had a stored model.
                if (!locationToEventsTable[location.Id].Any())
                {
                    if (existingModel != null )
                    {
                        result.Add(newModel);
                    }

                    continue;
                }

                if (existingModel == null)
                {
                    existingModel = newModel;
                }

                var assignedAssignments = existingModel.Assignments.Where(a => !a.Override).ToList();
                // The hash of zero puts every pair in one bucket, so only the Id and level
                // equality decides.
                var locationUserLevels = assignedAssignments.Select(item => new Tuple<UserModel, int>(item.User, item.Level))
                    .Distinct(actual_core.UtilityLibrary.Comparers.Equality.With<Tuple<UserModel, int>>((x, y) => x.Item1.Id == y.Item1.Id && x.Item2 == y.Item2, x => 0));

                // Each pair is copied to every event whose AssignableLevels is above the pair's
                // level. With AssignableLevels 3, levels 0 to 2 are kept and level 3 is dropped.
                var newAssignments = locationToEventsTable[locationModel.Id].SelectMany(@event => locationUserLevels
                    .Where(locationUserLevel => events.First(ev => ev.Id == @event.Id).AssignableLevels > locationUserLevel.Item2)
                    .Select(locationUserLevel => new StaticAssignmentModel { EventId = @event.Id, User = locationUserLevel.Item1, Level = locationUserLevel.Item2 })).ToList();

                // Both lists are sorted with the same comparer, so stored order does not matter.
                // Duplicates still count.
                var assignmentIsNotChanged = assignedAssignments.OrderBy(a => a, actual_core.UtilityLibrary.Comparers.Comparison.With<StaticAssignmentModel>(assignmentCompareFunc))
                    .SequenceEqual(newAssignments.OrderBy(a => a, actual_core.UtilityLibrary.Comparers.Comparison.With<StaticAssignmentModel>(assignmentCompareFunc)),
                    actual_core.UtilityLibrary.Comparers.Equality.With<StaticAssignmentModel>((a1, a2) => assignmentCompareFunc(a1, a2) == 0));

                var eventIds = locationToEventsTable[locationModel.Id].Select(e => e.Id);

                var individualAssignmentsAlreadyExist = existingModel.Assignments.Where(a => a.Override).ToList();
                var individualAssignmentsFromAllLocationsThatAffectThisLocation = individualAssignments.Where(a => eventIds.Contains(a.EventId)).ToList();
                var individualAssignmentsAreNotChanged = individualAssignmentsAlreadyExist.OrderBy(a => a, actual_core.UtilityLibrary.Comparers.Comparison.With<StaticAssignmentModel>(assignmentCompareFunc))
                        .SequenceEqual(individualAssignmentsFromAllLocationsThatAffectThisLocation.OrderBy(a => a, actual_core.UtilityLibrary.Comparers.Comparison.With<StaticAssignmentModel>(assignmentCompareFunc)), 
                            actual_core.UtilityLibrary.Comparers.Equality.With<StaticAssignmentModel>((a1, a2) => assignmentCompareFunc(a1, a2) == 0));

                var assignmentIsChanged = !(assignmentIsNotChanged && individualAssignmentsAreNotChanged);
                if (assignmentIsChanged)
                {
                    // Regular assignments come first, then the shared overrides. The empty new
                    // model is returned this way when no stored model existed.
                    existingModel.Assignments = newAssignments.Concat(individualAssignmentsFromAllLocationsThatAffectThisLocation).ToList();
                    result.Add(existingModel);
                }
            }
            return result;
        }
    }
}
