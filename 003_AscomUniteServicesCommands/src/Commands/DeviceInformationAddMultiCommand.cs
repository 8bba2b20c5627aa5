/*
 * Batch form of adding device information, where several identifiers share one DeviceKind. For
 * device-extension sharing, each identifier is paired with a device address ID. Validate starts
 * from an empty Errors dictionary and returns true only if it stays empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeviceInformationAddMultiCommand : Command
    {
        [DataMember]
        public IEnumerable<string> Identifiers { get; set; }

        [DataMember]
        public DeviceKindContract DeviceKind { get; set; }

        [DataMember]
        public IEnumerable<int> DeviceAddressIds { get; set; }

        public override string ToString()
            => GetType().Name;

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            // A null list and an empty list both fail. An empty list then passes the length check
            // below because Any finds no item, so Identifiers gets only one entry.
            if (Identifiers == null || !Identifiers.Any())
            {
                Errors.Add(nameof(Identifiers), $"{nameof(Identifiers)} must be specified");
            }

            if (Identifiers != null)
            {
                // One identifier over 50 characters is enough to fail the whole batch.
                if (Identifiers.Any(item => item.Length > 50))
                {
                    Errors.Add(nameof(Identifiers), $"None of the {nameof(Identifiers)} may be longer than 50 characters");
                }
            }

            if (DeviceKind != DeviceKindContract.SharedWithUserExtension && DeviceKind != DeviceKindContract.SharedWithDeviceExtension)
            {
                Errors.Add(nameof(DeviceKind), $"{nameof(DeviceKind)} must be {DeviceKindContract.SharedWithUserExtension} or {DeviceKindContract.SharedWithDeviceExtension}");
            }

            // For user-extension sharing, a null or empty DeviceAddressIds list is accepted.
            if (DeviceKind == DeviceKindContract.SharedWithUserExtension && DeviceAddressIds != null && DeviceAddressIds.Any())
            {
                Errors.Add(nameof(DeviceAddressIds), $"You should not specify any {nameof(DeviceAddressIds)} when {nameof(DeviceKind)} is {DeviceKindContract.SharedWithUserExtension}");
            }

            if (DeviceKind == DeviceKindContract.SharedWithDeviceExtension)
            {
                if (DeviceAddressIds == null || !DeviceAddressIds.Any())
                {
                    Errors.Add(nameof(DeviceAddressIds), $"You must specify {nameof(DeviceAddressIds)} when {nameof(DeviceKind)} is {DeviceKindContract.SharedWithDeviceExtension}");
                }
                else if (Identifiers != null && Identifiers.Count() != DeviceAddressIds.Count())
                {
                    // Reached when the two lists differ in length, such as three identifiers with
                    // two address IDs. With null Identifiers this count check is skipped, and only
                    // the missing-identifiers error stands.
                    Errors.Add(nameof(DeviceAddressIds), $"You must specify the same number of {nameof(DeviceAddressIds)} as the number of {nameof(Identifiers)} when {nameof(DeviceKind)} is {DeviceKindContract.SharedWithDeviceExtension}");
                }
            }

            return Errors.Any() == false;
        }
    }
}
