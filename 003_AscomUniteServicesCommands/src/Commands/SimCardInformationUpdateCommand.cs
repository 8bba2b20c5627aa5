using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Updates a SIM card record. It reuses every Add rule and also requires Id and Timestamp.
    /// </summary>
    [DataContract()]
    public class SimCardInformationUpdateCommand : SimCardInformationAddCommand
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public override string ToString() => GetType().Name;

        /// <summary>
        /// Validate this instance.
        /// </summary>
        /// <remarks>
        /// If the operation is not valid, the Error dictionary will provide a detailed description.
        /// </remarks>
        /// <returns><c>true</c> if the data can be used in a command else <c>false</c></returns>
        public override bool Validate()
        {
            // This call must come first, because the base replaces Errors with a new dictionary.
            // The checks below add to that dictionary.
            base.Validate();
            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "SimCard information id must be specified");
            }

            // Timestamp must be non-empty, in the same way as the other update commands.
            if (Timestamp == null || Timestamp.Length == 0)
            {
                Errors.Add(nameof(Timestamp), "Timestamp cannot be null");
            }

            return !Errors.Any();
        }
    }
}
