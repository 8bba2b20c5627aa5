/*
 * Turns the assignment at one level of a location into records of name and call ID. GetAssignments
 * reads either the default assignment (kind null) or the one for a given event kind.
 * GetOverrideAssignments calls it once per distinct event kind and concatenates the results.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export
{
	public class ExportableEventAssignment
	{
		public string Name { get; set; }
		public string CallId { get; set; }
		public Guid EventKindGuid { get; set; }

		public Guid EventKindIconRef { get; set; }

		public static IEnumerable<ExportableEventAssignment> GetAssignments(EventLocation location, int level, EventKindModel kind)
		{
			var assignments = location.Assignments(kind).ToArray();
			var result = new List<ExportableEventAssignment>();
			// Level is 1-based, so level 2 reads index 1. A location with fewer assignments than
			// the level yields an empty list.
			if (assignments.Length >= level)
			{
				object assignment = assignments[level - 1];
				if (assignment is WorkShiftAssignmentGuiModel wAmodel)
				{
					// DO NOT USE 'DisplayName'
					// It would display "Unknown" when doing an user+device assignment because the DisplayName does not look at the device assignment (which is what should come out first because device prevail user)
					if (wAmodel.IsDeviceOnlyAssignment && kind is null)
					{
						// With the default kind, a device-only assignment puts the device user's
						// call ID in Name and leaves CallId unset.
						result.Add(new ExportableEventAssignment { Name = wAmodel.DeviceAddress?.User.CallId, EventKindGuid = Guid.Empty });
					}
					else
					{
						// In the other cases, CallId comes from the device user and Name from the
						// user's first and last name, or is empty for a device-only assignment.
						result.Add(new ExportableEventAssignment {CallId = wAmodel.DeviceAddress?.User.CallId, Name = wAmodel.IsDeviceOnlyAssignment ? string.Empty : wAmodel.User.FirstName + " " + wAmodel.User.LastName, EventKindGuid = kind?.Id ?? Guid.Empty});
					}
				}
				else if (assignment is TeamGuiModel teamAmodel)
				{
					result.Add(new ExportableEventAssignment {Name = teamAmodel.Team.Name, EventKindGuid = kind?.Id ?? Guid.Empty});
				}
				else if (assignment != null)
				{
					// Any other non-null entry is cast to GroupAssignmentModel, which throws
					// InvalidCastException for another type. It yields one record per expanded
					// member.
					var gaModel = (GroupAssignmentModel)assignment;
					foreach (var wAssignModel in gaModel.ExpandedAssignments)
					{
						result.Add(new ExportableEventAssignment {Name = wAssignModel.FullName, CallId = wAssignModel.DeviceAddress?.User.CallId, EventKindGuid = kind?.Id ?? Guid.Empty});
					}
				}
			}

			return result;
		}

		public static IEnumerable<ExportableEventAssignment> GetOverrideAssignments(EventLocation location, int level)
		{
			var overrideAssigments = new List<ExportableEventAssignment>();
			// Room locations take their event kinds from the parent's room-unique events, and
			// other locations from their own events. Kinds are deduplicated by Id, so each kind is
			// looked up once.
			foreach (var kind in (location.LocationKind == LocationKindModel.Room ? location.Parent.RoomUniqueEvents : location.Events).Select(e => e.EventKind).Distinct(Equality.With<EventKindModel>((kind1, kind2) => kind1.Id == kind2.Id)))
			{
				overrideAssigments.AddRange(GetAssignments(location, level, kind));
			}

			return overrideAssigments;
		}
	}
}
