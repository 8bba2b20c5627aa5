/*
 * Describes a device information record shared either with a user extension or with a device
 * extension. Validate checks the identifier and checks that the presence of DeviceAddressId
 * matches the chosen kind. The update subclass calls this Validate first and adds its own errors
 * to the dictionary it creates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeviceInformationAddCommand : Command
    {
        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public DeviceKindContract DeviceKind { get; set; }

        [DataMember]
        public int? DeviceAddressId { get; set; }

        public override string ToString()
            => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(Identifier))
            {
                Errors.Add(nameof(Identifier), $"{nameof(Identifier)} must be specified");
            }

            // The empty case and the over-50 case cannot both hold, so Identifier gets at most one
            // entry; a 51-character identifier fails.
            if (Identifier != null && Identifier.Length > 50)
            {
                Errors.Add(nameof(Identifier), $"{nameof(Identifier)} must not be longer than 50 characters");
            }

            // Any other DeviceKind value fails here, and the two checks below then add nothing
            // because neither kind matches.
            if (DeviceKind != DeviceKindContract.SharedWithUserExtension && DeviceKind != DeviceKindContract.SharedWithDeviceExtension)
            {
                Errors.Add(nameof(DeviceKind), $"{nameof(DeviceKind)} must be {DeviceKindContract.SharedWithUserExtension} or {DeviceKindContract.SharedWithDeviceExtension}");
            }

            // SharedWithUserExtension needs DeviceAddressId to be null, while
            // SharedWithDeviceExtension needs it set, so kind SharedWithDeviceExtension with
            // DeviceAddressId 4 passes.
            if (DeviceKind == DeviceKindContract.SharedWithUserExtension)
            {
                if (DeviceAddressId.HasValue)
                {
                    Errors.Add(nameof(DeviceAddressId), $"You should not specify {nameof(DeviceAddressId)} when {nameof(DeviceKind)} is {DeviceKindContract.SharedWithUserExtension}");
                }
            }

            if (DeviceKind == DeviceKindContract.SharedWithDeviceExtension)
            {
                if (!DeviceAddressId.HasValue)
                {
                    Errors.Add(nameof(DeviceAddressId), $"You must specify a {nameof(DeviceAddressId)} when {nameof(DeviceKind)} is {DeviceKindContract.SharedWithDeviceExtension}");
                }
            }

            return Errors.Any() == false;
        }
    }
}
