namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The patient information cache synchronization status.
    /// </summary>
    public enum PatientInformationCacheSyncStatusEnumDataContract
    {
        /// <summary>The Not Ready State.</summary>
        [EnumMember]
        NotReady,

        /// <summary>
        /// The Is Caching State.
        /// </summary>
        [EnumMember]
        Syncing,

        /// <summary>
        /// The Ready State.
        /// </summary>
        [EnumMember]
        Ready
    }
}
