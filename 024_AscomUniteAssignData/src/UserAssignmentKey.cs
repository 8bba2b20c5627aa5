/*
 * Holds the eight ids that identify one user assignment and gives it value equality, so two
 * separately built keys with the same ids match in hashed collections. Equals and GetHashCode read
 * the same eight properties, and the properties are get-only, so a key's hash stays stable once it
 * is stored.
 */
namespace Ascom.Unite.Assign.Data
{
    public class UserAssignmentKey
    {
        public UserAssignmentKey(int workShiftId, int locationId, int eventId, int userId, int deviceAddressId, int teamId, int level, int roleId)
        {
            this.WorkShiftId = workShiftId;
            this.LocationId = locationId;
            this.EventId = eventId;
            this.UserId = userId;
            this.DeviceAddressId = deviceAddressId;
            this.TeamId = teamId;
            this.Level = level;
            this.RoleId = roleId;
        }

        public int WorkShiftId { get; }

        public int LocationId { get; }

        public int EventId { get; }

        public int UserId { get; }

        public int DeviceAddressId { get; }

        public int TeamId { get; }

        public int Level { get; }

        public int RoleId { get; }

        public override bool Equals(object obj)
        {
            return obj is UserAssignmentKey key
                && this.WorkShiftId == key.WorkShiftId
                && this.LocationId == key.LocationId
                && this.EventId == key.EventId
                && this.UserId == key.UserId
                && this.DeviceAddressId == key.DeviceAddressId
                && this.TeamId == key.TeamId
                && this.Level == key.Level
                && this.RoleId == key.RoleId;
        }

        /// <summary>
        /// Folds the eight ids with a multiply-by-23-and-add step, in a different order from
        /// Equals, so the order of ids matters: LocationId 1 and EventId 2 give 23*1+2 = 25 at the
        /// second step, while the swapped values give 23*2+1 = 47. Under the default unchecked
        /// context, large values wrap around instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = this.LocationId;
            hashCode = (23 * hashCode) + this.EventId;
            hashCode = (23 * hashCode) + this.UserId;
            hashCode = (23 * hashCode) + this.DeviceAddressId;
            hashCode = (23 * hashCode) + this.TeamId;
            hashCode = (23 * hashCode) + this.Level;
            hashCode = (23 * hashCode) + this.WorkShiftId;
            hashCode = (23 * hashCode) + this.RoleId;
            return hashCode;
        }

        public override string ToString()
        {
            // Writes every id with a short prefix; Level is written with a leading @ rather than a
            // letter.
            return $"<L:{this.LocationId}, E:{this.EventId}, U:{this.UserId}, D:{this.DeviceAddressId}, T:{this.TeamId}, R:{this.RoleId}, @{this.Level}, WS:{this.WorkShiftId}>";
        }
    }
}
