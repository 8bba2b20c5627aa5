/*
 * Derives three views of a unit model for export: an ordered sequence of event locations, the
 * highest assignable level among their events, and patient names keyed by admitted location ID.
 * Each property computes its value on first access and keeps it in a backing field.
 */
using Ascom.Unite.CriticalAlarm.Presentation.Models;
using System.Collections.Generic;
using Ascom.Unite.CriticalAlarm.Presentation.Models.Assignment;
using System.Linq;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Export
{
	public class ExportAssignments
	{
		private UnitGuiModel unitGuiModel;
		private IEnumerable<EventLocation> locationsFromUnit;
		private int? numberOfLevels;
		private Dictionary<int, string> patients;

		/// <summary>
		/// The stored value is the lazy iterator itself, so each enumeration walks the rooms again.
		/// </summary>
		public IEnumerable<EventLocation> LocationsFromUnit => locationsFromUnit ?? (locationsFromUnit = GetLocationsFromUnit());
		/// <summary>
		/// Takes the maximum AssignableLevels over every event of every location, and counts a
		/// location without events as 0. For example, events with 2 and 3 levels give 3.
		/// </summary>
		public int NumberOfLevels => numberOfLevels ?? (int)(numberOfLevels = LocationsFromUnit.NotNull().Max(eloc => eloc.Events.IsNullOrEmpty() ? 0 : eloc.Events.Max(e => e.EventState.AssignableLevels)));
		public Dictionary<int, string> Patients => patients ?? (patients = GetPatients());

		public ExportAssignments(UnitGuiModel unitGuiModel)
		{
			this.unitGuiModel = unitGuiModel;
		}

		private Dictionary<int, string> GetPatients()
		{
			var patients = new Dictionary<int, string>();
			foreach (var room in unitGuiModel.Rooms)
			{
				foreach (var patient in room.Patients)
				{
					var location = patient.PatientData.AdmittedLocationId;
					// Several patients at one location are joined by a newline, one name per line.
					if (patients.ContainsKey(location))
					{
						patients[location] += "\n" + patient.FullName;
					}
					else
					{
						patients[location] = patient.FullName;
					}
				}
			}
			return patients;
		}

		private IEnumerable<EventLocation> GetLocationsFromUnit()
		{
			foreach (var roomModel in unitGuiModel.Rooms)
			{
				var roomLocationId = roomModel.Room.Location.Id;
				// Each room yields its own location first and then its other event locations.
				// SingleOrDefault throws if two event locations share the room's ID.
				var eventRoom = roomModel.Room.EventLocations.SingleOrDefault(el => el.Location.Id == roomLocationId);
				if (eventRoom != null)
				{
					yield return eventRoom;
				}
				else
				{
					// A room without a matching event location still gets a row through a newly
					// built one.
					yield return new EventLocation(roomModel.Room.Location, roomModel.Room);
				}

				var otherEventLocations = roomModel.Room.EventLocations.Where(el => el.Location.Id != roomLocationId);
				foreach (var eventLocation in otherEventLocations)
				{
					yield return eventLocation;
				}
			}
		}
	}
}
