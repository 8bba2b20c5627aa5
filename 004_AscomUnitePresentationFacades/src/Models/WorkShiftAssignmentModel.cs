/*
 * Extends the small assignment with the full WorkShiftModel and an IsEnabled flag that starts
 * true; both setters notify on every assignment.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
	public class WorkShiftAssignmentModel : WorkShiftAssignmentSmallModel
	{
		WorkShiftModel workShift = null;
		public WorkShiftModel WorkShift
		{
			get { return workShift; }
			set 
			{
				workShift = value;
				OnPropertyChanged(() => WorkShift);
			}
		}

		bool isEnabled = true;
		public bool IsEnabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				OnPropertyChanged(() => IsEnabled);
			}
		}

		public string UserFullName
		{
			get 
			{
				// No user gives an empty string; otherwise "FirstName LastName", built fresh on
				// each read.
				if(User == null)
					return string.Empty;

				return User.FirstName + " " + User.LastName;
				
			}
		}

	}
}
