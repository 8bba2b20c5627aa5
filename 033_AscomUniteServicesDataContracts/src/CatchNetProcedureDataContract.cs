namespace Ascom.Unite.Services.DataContracts
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// The CatchNetProcedure.
    /// </summary>
    [DataContract]
    public class CatchNetProcedureDataContract
    {
        /// <summary>
        /// Gets or sets the Id of the CatchNet.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the Timestamp.
        /// </summary>
        [DataMember]
        public byte[]? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the Event.
        /// </summary>
        [DataMember]
        public EventLiteDataContract? Event { get; set; }

        /// <summary>
        /// Gets or sets the Organization.
        /// </summary>
        [DataMember]
        public OrganizationDataContract? Organization { get; set; }

        /// <summary>
        /// Gets or sets the UsesAllOnShift.
        /// </summary>
        [DataMember]
        public bool UsesAllOnShift { get; set; }

        /// <summary>
        /// Gets or sets the DeviceAddresses.
        /// </summary>
        [DataMember]
        public ICollection<DeviceAddressDataContract>? DeviceAddresses { get; set; }

        /// <summary>
        /// Gets or sets the MessagingGroups.
        /// </summary>
        [DataMember]
        public ICollection<MessagingGroupDataContract>? MessagingGroups { get; set; }

        /// <summary>
        /// Represent this instance with a string.
        /// </summary>
        /// <returns>The string representation</returns>
        public override string ToString()
        {
            // Args is an extension from the utility library used here in place of string.Format,
            // taking positional arguments in the same order as the placeholders. Event and
            // Organization are reduced to their ids and both collections to their counts, so a
            // missing collection prints "null" while an empty one prints "0".
            return "AllOnShift: '{0}' Id: {1}, Event: {2}, Org: {3}, Devices: {4}, MessagingGroups: {5}".Args(this.UsesAllOnShift, this.Id, this.Event != null ? this.Event.Id.ToString() : "null", this.Organization != null ? this.Organization.Id.ToString() : "null", this.DeviceAddresses != null ? this.DeviceAddresses.Count.ToString() : "null", this.MessagingGroups != null ? this.MessagingGroups.Count.ToString() : "null");
        }
    }
}
