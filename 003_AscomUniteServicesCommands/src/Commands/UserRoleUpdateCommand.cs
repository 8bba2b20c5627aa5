using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UserRoleUpdateCommand: UserRoleAddCommand
    {

        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The last read Timestamp of the resource before update. 
        /// Only supply if you want concurrency exception if someone else have updated the entity in the meantime
        /// </summary>
        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <inheritdoc />
        public override string ToString() => Name;

        /// <inheritdoc />
        public override bool Validate()
        {
            // The base result is ignored on purpose: the base rebuilds Errors, and the final check
            // below covers its errors together with the ones added here.
            base.Validate();

            if (this.Id <= 0)
            {
                this.Errors.Add(nameof(this.Id), $"User role id must be specified");
            }

            // A timestamp is optional; when one is supplied it must not be empty, and the update
            // then takes part in the concurrency check.
            if (this.Timestamp != null && this.Timestamp.Length == 0)
            {
                this.Errors.Add(nameof(this.Timestamp), $"{nameof(this.Timestamp)} must be specified");
            }

            return !this.Errors.Any();
        }

    }
}
