using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Represents a result of Get user assignments list.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class GetUserAssignmentsLiteResultModel : NotificationModel
    {
        /// <summary>
        /// The sequence is stored as given, without being copied or enumerated. Later changes to a
        /// mutable source show through without any notification.
        /// </summary>
        private IEnumerable<UserAssignmentLiteModel> assignments;
        private Guid userAssignmentsVersion;

        /// <summary>
        /// Gets or sets assigned assignments.
        /// </summary>
        public IEnumerable<UserAssignmentLiteModel> Assignments
        {
            get => this.assignments;
            set
            {
                this.assignments = value;
                this.OnPropertyChanged(() => this.Assignments);
            }
        }

        /// <summary>
        /// Gets or sets the client assigned assignments version.
        /// </summary>
        public Guid UserAssignmentsVersion
        {
	        // A version Guid that goes with the assignment set. It is stored only and never
	        // compared here.
	        get => userAssignmentsVersion;
	        set
	        {
		        userAssignmentsVersion = value;
		        OnPropertyChanged(() => UserAssignmentsVersion);
	        }
        }
    }
}
