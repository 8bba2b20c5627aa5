namespace Ascom.Unite.Services.DataContracts
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    /// <summary>
    /// The Assignment.
    /// </summary>
    [DataContract]
    public class AssignmentDataContract
    {
        /// <summary>
        /// Gets or sets the User.
        /// User will be null if this is an device assignment
        /// </summary>
        [DataMember]
        public UserDataContract? User { get; set; }

        /// <summary>
        /// Gets or sets the device, this is always present.
        /// </summary>
        [DataMember]
        public DeviceAddressDataContract? Device { get; set; }

        /// <summary>
        /// Gets or sets the event.
        /// </summary>
        [DataMember]
        public EventDataContract? Event { get; set; }

        /// <summary>
        /// Gets or sets the level .
        /// </summary>
        [DataMember]
        public int Level { get; set; } = 0;

        /// <summary>
        /// Represent this instance with a string.
        /// </summary>
        /// <returns>The string representation</returns>
        public override string ToString()
        {
            // Every navigation property is checked before use because User is null for device
            // assignments and any member may be absent after deserialization. Event contributes
            // both name and kind, for example "Event: Fire/Alarm", and the user is shown as first
            // and last name joined by one space.
            return string.Format("Level: {0}, Event: {1}/{2}, Device: {3}, User: {4}", this.Level, this.Event != null ? this.Event.Name : "null", this.Event != null ? this.Event.Kind.ToString() : "null", this.Device != null ? this.Device.CallId : "null", this.User != null ? this.User.FirstName + " " + this.User.LastName : "null");
        }
    }
}
