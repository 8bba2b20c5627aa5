using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Adds a SIM card record. Identifier is limited to 30 characters and PhoneNumber to 20.
    /// </summary>
    [DataContract()]
    public class SimCardInformationAddCommand : Command
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// DeviceAddressId is optional and is not validated.
        /// </summary>
        [DataMember]
        public int? DeviceAddressId { get; set; }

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
            Errors = new Dictionary<string, string>();

            // The empty check and the length check on the same key cannot both fail, so Add never
            // throws for a duplicate key.
            if (string.IsNullOrEmpty(Identifier))
            {
                Errors.Add(nameof(Identifier), nameof(Identifier) + " must be specified");
            }
            // The limit counts UTF-16 chars. A string of exactly 30 chars passes.
            if (Identifier != null && Identifier.Length > 30)
            {
                Errors.Add(nameof(Identifier), nameof(Identifier) + " must not be longer than 30 characters");
            }

            // PhoneNumber is checked only for presence and length. Its characters and format are
            // not checked.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                Errors.Add(nameof(PhoneNumber), nameof(PhoneNumber) + " must be specified");
            }
            if (PhoneNumber != null && PhoneNumber.Length > 20)
            {
                Errors.Add(nameof(PhoneNumber), nameof(PhoneNumber) + " must not be longer than 20 characters");
            }

            return !Errors.Any();
        }
    }

}
