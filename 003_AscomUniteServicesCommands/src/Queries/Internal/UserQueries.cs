namespace Ascom.Unite.Services.Commands.Queries.Internal
{
    /// <summary>
    /// internal enumeration for grouping type (one of three: none(normal), two of the usecases for companion use).
    /// </summary>
    public enum GroupType : int
    {
        /// <summary>
        /// Zero is the default value, so an unset GroupType reads as Normal.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// One of the two companion cases the summary counts alongside Normal.
        /// </summary>
        VirtualWithSharedOrCollaborateDevices = 1,
        /// <summary>
        /// The second companion case; the values 0 to 2 are explicit and must stay fixed.
        /// </summary>
        VirtualWithMultipleDevices = 2
    };


    /// <summary>
    ///  Multidevice mode. Defines how devices are grouped in main- and extension devices.
    /// </summary>
    public enum MultiDeviceMode
    {
        /// <summary>
        ///  Systemwide setting that is used unless the user sets his own setting.
        /// </summary>
        SystemDefault = 0,

        /// <summary>
        ///  No extension devices will be shown in UI, all calls are sent to the main device.
        /// </summary>
        MainDeviceOnly = 1,

        /// <summary>
        ///  Similar to AllDevices option except that informational devices, such as overheard pagers, are always standalone, no other device will be shared with them.
        /// </summary>
        AllExceptInformational = 2,

        /// <summary>
        ///  All devices will be shown in UI.
        /// </summary>
        AllDevices = 3        
    }

}
