namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Unite server module synchronization states designation.
    /// </summary>
    [DataContract]
    public enum ModuleSynchronizationStateDataContract
    {
        /// <summary>
        /// Unite server module synchronization state is initializing.
        /// </summary>
        [EnumMember]
        Initializing = 0,

        /// <summary>
        /// Unite server module synchronization state is in progress.
        /// </summary>
        [EnumMember]
        InProgress,

        /// <summary>
        /// Unite server module synchronization state is succeeded.
        /// </summary>
        [EnumMember]
        Succeeded,

        /// <summary>
        /// Unite server module synchronization state is failed.
        /// </summary>
        [EnumMember]
        Failed
    }
}
