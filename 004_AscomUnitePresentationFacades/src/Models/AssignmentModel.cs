/*
 * Plain data holder linking a user, a device address and an event at a given escalation level,
 * with no change notification on its auto-properties.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Model for Assignment. Used in ASBUILT 2 (read) and Mobile Manager (update).
    /// </summary>
    public class AssignmentModel
    {
        public UserModel User { get; set; }
        public DeviceAddressModel Device { get; set; }
        public EventModel Event { get; set; }
        public int Level { get; set; }

        public override string ToString()
        {
            // Each reference is null-checked so the summary can be built for partially filled
            // assignments.
            return $"Level: {Level}, Event: {(Event != null ? Event.Name : "null")}/{(Event != null ? Event.Kind.ToString() : "null")}, Device: {(Device != null ? Device.CallId : "null")}, User: {(User != null ? User.FirstName + " " + User.LastName : "null")}";
        }
    }
}
