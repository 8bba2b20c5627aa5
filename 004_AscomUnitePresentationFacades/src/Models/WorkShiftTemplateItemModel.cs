/*
 * Holds a reusable work shift definition: name, group, an optional start time, one flag per
 * weekday, the assignment area id and an optional overlap in minutes. WorkShiftModel refers to it
 * through WorkShiftTemplateItem. Every setter raises a change notification, even when the value
 * does not change.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
	public class WorkShiftTemplateItemModel: TimestampModel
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

		string group;
		public string Group
		{
			get { return group; }
			set 
			{
				group = value;
				OnPropertyChanged(() => Group);
			}
		}

		/// <summary>
		/// Nullable, so an item can exist with no start time; being a TimeSpan rather than a
		/// DateTime, it carries no date.
		/// </summary>
		TimeSpan? start;
		public TimeSpan? Start
		{
			get { return start; }
			set 
			{
				start = value;
				OnPropertyChanged(()=>Start);
			}
		}

		/// <summary>
		/// The seven day flags are independent; any combination, including none, can be stored.
		/// </summary>
		bool monday;
		public bool Monday
		{
			get { return monday; }
			set 
			{
				monday = value;
				OnPropertyChanged(()=>Monday);
			}
		}

		bool tuesday;
		public bool Tuesday
		{
			get { return tuesday; }
			set 
			{
				tuesday = value;
				OnPropertyChanged(()=>Tuesday);
			}
		}

		bool wednesday;
		public bool Wednesday
		{
			get { return wednesday; }
			set 
			{
				wednesday = value;
				OnPropertyChanged(()=>Wednesday);
			}
		}

		bool thursday;
		public bool Thursday
		{
			get { return thursday; }
			set 
			{
				thursday = value;
				OnPropertyChanged(()=>Thursday);
			}
		}

		bool friday;
		public bool Friday
		{
			get { return friday; }
			set 
			{
				friday = value;
				OnPropertyChanged(()=>Friday);
			}
		}

		bool saturday;
		public bool Saturday
		{
			get { return saturday; }
			set 
			{
				saturday = value;
				OnPropertyChanged(()=>Saturday);
			}
		}

		bool sunday;
		public bool Sunday
		{
			get { return sunday; }
			set 
			{
				sunday = value;
				OnPropertyChanged(()=>Sunday);
			}
		}

		/// <summary>
		/// Only the area's id is kept here, while WorkShiftModel holds a full AssignmentAreaModel.
		/// </summary>
		int assignmentAreaId;
		public int AssignmentAreaId
		{
			get { return assignmentAreaId; }
			set 
			{
				assignmentAreaId = value;
				OnPropertyChanged(()=>AssignmentAreaId);
			}
		}

		/// <summary>
		/// Null keeps "not set" apart from an overlap of zero minutes.
		/// </summary>
		int? shiftOverlapTimeInMinutes;
		public int? ShiftOverlapTimeInMinutes
		{
			get { return shiftOverlapTimeInMinutes; }
			set 
			{
				shiftOverlapTimeInMinutes = value;
				OnPropertyChanged(()=>ShiftOverlapTimeInMinutes);
			}
		}

	}
}
