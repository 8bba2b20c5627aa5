/*
 * Extends the device information add command with an Id and a Timestamp. Validate runs the base
 * checks, which reset Errors, then adds errors for a non-positive Id and for a null or empty
 * Timestamp.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeviceInformationUpdateCommand : DeviceInformationAddCommand
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public override string ToString()
            => GetType().Name;

        public override bool Validate()
        {
            // The base return value is ignored, and the final Any over Errors covers both the base
            // errors and the ones added here.
            base.Validate();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Device information id must be specified");
            }

            if (Timestamp == null || Timestamp.Length == 0)
            {
                Errors.Add(nameof(Timestamp), "Timestamp cannot be null");
            }
            return Errors.Any() == false;
        }
    }
}
