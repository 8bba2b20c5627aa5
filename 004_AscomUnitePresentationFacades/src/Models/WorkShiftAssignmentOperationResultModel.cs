/*
 * Reports the outcome of a work shift assignment operation for one user: success, the affected
 * team ids, whether the active work shift is affected, and a Guid for the user's assignments
 * version. Every setter raises a change notification, even when the value is unchanged.
 */
using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{

	public class WorkShiftAssignmentOperationResultModel : NotificationModel
	{

		bool succeeded;
		public bool Succeeded
		{
			get { return succeeded; }
			set
			{
				succeeded = value;
				OnPropertyChanged(() => Succeeded);
			}
		}

		int userId;
		public int UserId
		{
			get { return userId; }
			set
			{
				userId = value;
				OnPropertyChanged(() => UserId);
			}
		}

        IEnumerable<int> teamIds;
        public IEnumerable<int> TeamIds
        {
            get { return teamIds; }
            set
            {
                teamIds = value;
                OnPropertyChanged(() => TeamIds);
            }
        }


        bool affectsActiveWorkShift;

        public bool AffectsActiveWorkShift
        {
            get { return affectsActiveWorkShift; }
            set
            {
                affectsActiveWorkShift = value;
                OnPropertyChanged(() => AffectsActiveWorkShift);
            }
        }

        /// <summary>
        /// WorkShiftModel carries a Guid property of the same name and type; this class only stores
        /// the value.
        /// </summary>
        Guid userAssignmentsVersion;
        public Guid UserAssignmentsVersion
        {
            get { return userAssignmentsVersion; }
            set
            {
                userAssignmentsVersion = value;
                OnPropertyChanged(() => UserAssignmentsVersion);
            }
        }
    }
}
