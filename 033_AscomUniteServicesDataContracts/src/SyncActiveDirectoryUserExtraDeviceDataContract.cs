using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// An additional device for an imported directory user. DeviceTypeWithCategoryId and ModuleId
    /// must be set because the database columns do not accept null.
    /// </summary>
    [DataContract]
    public class SyncActiveDirectoryUserExtraDeviceDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string NumberAddress { get; set; }

        /// <summary>
        /// Not Nullable in db
        /// </summary>
        [DataMember]
        public int DeviceTypeWithCategoryId { get; set; }

        /// <summary>
        /// does not need to exist in db yet so should not be used while communicating to the server creating an active directory group, to avoid FK problem.
        /// </summary>
        [DataMember]
        public DeviceTypeWithCategoryDataContract DeviceTypeWithCategory { get; set; }

        /// <summary>
        /// Not Nullable in db
        /// </summary>
        [DataMember]
        public int ModuleId { get; set; }

        /// <summary>
        /// Set when a device with this number already exists in the database.
        /// </summary>
        [DataMember]
        public bool DeviceAlreadyExistsInDatabase { get; set; }
    }
}
