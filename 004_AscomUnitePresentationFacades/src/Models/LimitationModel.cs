/*
 * Holds seven integer limits, for users, event elements, levels, assignments, locations, data
 * bytes and room configurations, for binding. Every setter stores the value and calls
 * OnPropertyChanged even when it is unchanged, and none checks the range, so negative numbers are
 * kept as given.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public class LimitationModel : NotificationModel
    {
        /// <summary>
        /// All limits start at 0 until assigned; nothing here treats 0 specially.
        /// </summary>
        private int maxNoUsers;
        public int MaxNoUsers
        {
            get { return maxNoUsers; }
            set
            {
                maxNoUsers = value;
                OnPropertyChanged(() => MaxNoUsers);
            }
        }

        private int maxNoEventElements;
        public int MaxNoEventElements
        {
            get { return maxNoEventElements; }
            set
            {
                maxNoEventElements = value;
                OnPropertyChanged(() => MaxNoEventElements);
            }
        }

        private int maxNoLevels;
        public int MaxNoLevels
        {
            get { return maxNoLevels; }
            set
            {
                maxNoLevels = value;
                OnPropertyChanged(() => MaxNoLevels);
            }
        }

        private int maxNoAssignments;
        public int MaxNoAssignments
        {
            get { return maxNoAssignments; }
            set
            {
                maxNoAssignments = value;
                OnPropertyChanged(() => MaxNoAssignments);
            }
        }

        private int maxNoLocations;
        public int MaxNoLocations
        {
            get { return maxNoLocations; }
            set
            {
                maxNoLocations = value;
                OnPropertyChanged(() => MaxNoLocations);
            }
        }

        private int maxNoDataBytes;
        public int MaxNoDataBytes
        {
            get { return maxNoDataBytes; }
            set
            {
                maxNoDataBytes = value;
                OnPropertyChanged(() => MaxNoDataBytes);
            }
        }

        /// <summary>
        /// The limits are independent: setting one never reads, checks or changes another.
        /// </summary>
        private int maxNoRoomConfigurations;
        public int MaxNoRoomConfigurations
        {
            get { return maxNoRoomConfigurations; }
            set
            {
                maxNoRoomConfigurations = value;
                OnPropertyChanged(() => MaxNoRoomConfigurations);
            }
        }
    }
}
