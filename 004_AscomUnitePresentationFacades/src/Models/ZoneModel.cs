/*
 * Describes a zone within an assignment area: id, sort order, name, a color stored as an int, and
 * the ids of its locations. Each setter raises a change notification on every assignment.
 */
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{

	public class ZoneModel : NotificationModel
	{

		int id;
		public int Id
		{
			get { return id; }
			set
			{
				id = value;
				OnPropertyChanged(() => Id);
			}
		}

		int sortOrder;
		public int SortOrder
		{
			get { return sortOrder; }
			set
			{
				sortOrder = value;
				OnPropertyChanged(() => SortOrder);
			}
		}

		string name;
		public string Name
		{
			get { return name; }
			set
			{
				name = value;
				OnPropertyChanged(() => Name);
			}
		}

		int color;
		public int Color
		{
			get { return color; }
			set
			{
				color = value;
				OnPropertyChanged(() => Color);
			}
		}

		int assignmentAreaId;
		public int AssignmentAreaId
		{
			get { return assignmentAreaId; }
			set
			{
				assignmentAreaId = value;
				OnPropertyChanged(() => AssignmentAreaId);
			}
		}

		/// <summary>
		/// Null until assigned; adding or removing ids in the collection raises no notification
		/// from this class.
		/// </summary>
		ICollection<int> zoneLocations = null;
		public ICollection<int> ZoneLocations
		{
			get { return zoneLocations; }
			set
			{
				zoneLocations = value;
				OnPropertyChanged(() => ZoneLocations);
			}
		}



	}
}
