namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for for domain BatteryCondition. Partially represents the DTO BatteryCondition. USED in ASbuilt2.
    /// </summary>
    public class BatteryConditionModel : TimestampModel
    {
        #region properties

        /// <summary>
        /// Holds the comparison as a plain int, so any int is accepted without checking.
        /// </summary>
        private int comparison;

        /// <summary>
        /// Get/Sets an int alike the Enum called BatteryComparison.
        /// </summary>
        public int Comparison
        {
            get
            {
                return comparison;
            }
            set
            {
                comparison = value;
                OnPropertyChanged(() => Comparison);
            }
        }

        /// <summary>
        /// A threshold kept as text; it is not parsed or validated here.
        /// </summary>
        private string theValue;

        /// <summary>
        /// Gets/Sets a string value that is the threshold for the comparison.
        /// </summary>
        public string Value
        {
            get
            {
                return theValue;
            }
            set
            {
                theValue = value;
                OnPropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Identifies the integration this condition belongs to.
        /// </summary>
        private int integrationId;

        /// <summary>
        /// Gets/Sets an int for the IntegrationId.
        /// </summary>
        public int IntegrationId
        {
            get
            {
                return integrationId;
            }
            set
            {
                integrationId = value;
                OnPropertyChanged(() => IntegrationId);
            }
        }

        #endregion
    }
}
