using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a Device within a SyncUser.
    /// </summary>
    [DataContract]
    public class SyncDeviceDataContract
    {
        #region Properties

        /// <summary>
        /// The identity of the DeviceBase.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// Devices belong to a synced user through SyncUserId. The call id and sub address together
        /// address the device within its module category.
        /// </summary>
        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string SubAddress { get; set; }

        [DataMember]
        public int ModuleCategoryId { get; set; }

        [DataMember]
        public int SyncUserId { get; set; }
        #endregion
    }
}
