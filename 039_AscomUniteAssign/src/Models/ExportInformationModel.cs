namespace Ascom.Unite.Assign.Models
{
    using System.Collections.Generic;
    using LocalizedResources;
    using Presentation.Facades.Models;

    /// <summary>
    /// Specify all information needed for exporting data.
    /// </summary>
    public class ExportInformationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportInformationModel" /> class.
        /// </summary>
        /// <param name="notSaved">Checked if we have unsaved changed.</param>
        /// <param name="selectedWorkShift">The selected work shift.</param>
        /// <param name="noOfShifts">Give the number of shifts per day.</param>
        /// <param name="locationAssignments">Holder for location assignments.</param>
        /// <param name="unitAssignments">Holder for unit assignments.</param>
        public ExportInformationModel(bool notSaved, int noOfShifts, WorkShiftModel selectedWorkShift, IReadOnlyList<LocationWithRolesModel> locationAssignments, IReadOnlyList<RoleAssignmentModel> unitAssignments)
        {
            // All values are stored as given; GetShiftNameDetailed reads WorkShift only when
            // NoOfShifts is greater than 1, so only that case needs a non-null shift.
            this.NotSaved = notSaved;
            this.NoOfShifts = noOfShifts;
            this.WorkShift = selectedWorkShift;
            this.LocationAssignments = locationAssignments;
            // The lists are stored without copying, so changes the caller makes to them later
            // still show up through these properties.
            this.UnitAssignments = unitAssignments;
        }

        /// <summary>
        /// Gets a value indicating whether changes were not saved.
        /// </summary>
        public bool NotSaved
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the number of shifts.
        /// </summary>
        public int NoOfShifts
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the work shift model.
        /// </summary>
        public WorkShiftModel WorkShift
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the location assignments.
        /// </summary>
        public IReadOnlyList<LocationWithRolesModel> LocationAssignments
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating the unit assignments.
        /// </summary>
        public IReadOnlyList<RoleAssignmentModel> UnitAssignments
        {
            get;
        }

        /// <summary>
        /// Gets detailed information regarding the shift name: "Not Activated"/"Activated"/"--".
        /// </summary>
        /// <returns>
        /// The shift name.
        /// </returns>
        public string GetShiftNameDetailed()
        {
            // With one shift or fewer, the result stays empty unless there are unsaved changes, so
            // the printout header then carries no shift name.
            var shiftName = string.Empty;
            // With several shifts per day, the shift is named. For example, shift "Night" with
            // three shifts and saved, active assignments gives "Night. " followed by the activated
            // text.
            if (this.NoOfShifts > 1)
            {
                // Unsaved changes are checked before the activation state, so they are reported
                // even for an active shift.
                if (this.NotSaved)
                {
                    shiftName = this.WorkShift.Name + ". " + Strings.PrintHeader_Assignments_Not_Saved;
                }
                else if (this.WorkShift.IsActive)
                {
                    shiftName = this.WorkShift.Name + ". " + Strings.PrintHeader_Shift_Activated;
                }
                else
                {
                    shiftName = this.WorkShift.Name + ". " + Strings.PrintHeader_Shift_Not_Activated;
                }
            }
            else
            {
                if (this.NotSaved)
                {
                    shiftName = Strings.PrintHeader_Assignments_Not_Saved;
                }
            }

            return shiftName;
        }
    }
}
