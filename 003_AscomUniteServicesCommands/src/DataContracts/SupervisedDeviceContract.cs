using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    /// <summary>
    /// Represents a unit that is supervised by a user.
    /// </summary>
    public class SupervisedDeviceContract
    {
        /// <summary>
        /// The unit id.
        /// </summary>
        [DataMember]
        public int UnitId { get; set; }

        /// <summary>
        /// The user id of the supervising user.
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating when true that the supervised unit is at high supervision state, otherwise false.
        /// </summary>
        [DataMember]
        public bool StatusIndicator { get; set; }
    }
}
