/*
 * Defines the data contracts for device information passed by the service commands. A device holds
 * its kind and one small device address; that address holds a small device type with category,
 * which in turn holds a guid-name device type, a small category and a share kind.
 * DeviceTypeWithCategoryContract pairs the full DeviceTypeContract and CategoryContract instead.
 * Only members marked DataMember are serialized, each under its property name by default, so
 * renaming one changes the serialized form.
 */
using System;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class DeviceInformationContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public DeviceKindContract DeviceKind { get; set; }

        [DataMember]
        public DeviceAddressSmallContract DeviceAddress { get; set; }
    }

    /// <summary>
    /// No member of the device contracts refers to this contract; it stands on its own.
    /// </summary>
    [DataContract]
    public class SimCardInformationContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }
    }

    /// <summary>
    /// Device address with its numbers and the small form of its device type.
    /// </summary>
    [DataContract]
    public class DeviceAddressSmallContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public DeviceAddressKindDataContract Kind { get; set; }

        /// <summary>
        /// The numbers are kept as strings, so leading zeros and a '+' sign survive serialization.
        /// </summary>
        [DataMember]
        public string InputNumber { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string DeviceId { get; set; }

        [DataMember]
        public string LocalNumber { get; set; }

        [DataMember]
        public string PublicNumber { get; set; }

        [DataMember]
        public string CellularNumber { get; set; }

        [DataMember]
        public string NumberAddress { get; set; }

        /// <summary>
        /// The small type carries only a guid and name for its device type, not the format strings
        /// of DeviceTypeContract.
        /// </summary>
        [DataMember]
        public DeviceTypeWithCategorySmallContract DeviceTypeWithCategory { get; set; }

        [DataMember]
        public bool IsUserMainDeviceAddress { get; set; }
    }

    [DataContract]
    public class DeviceTypeWithCategorySmallContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public GuidNameContract DeviceType { get; set; }

        [DataMember]
        public CategorySmallContract Category { get; set; }

        [DataMember]
        public DeviceShareKindContract ShareKind { get; set; }
    }

    /// <summary>
    /// Device type; the formats are composite format strings over a device address's numbers.
    /// </summary>
    [DataContract]
    public class DeviceTypeContract
    {
        /// <summary>
        /// Both formats are stored as plain strings, and the contract itself does not validate
        /// them.
        /// </summary>
        [DataMember]
        public string DeviceCallIdFormat { get; set; }

        [DataMember]
        public string SubaddressFormat { get; set; }
    }

    /// <summary>
    /// Device type together with the messaging category it is used with.
    /// </summary>
    [DataContract]
    public class DeviceTypeWithCategoryContract
    {
        [DataMember]
        public DeviceTypeContract DeviceType { get; set; }

        [DataMember]
        public CategoryContract Category { get; set; }
    }
}
