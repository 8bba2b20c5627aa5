namespace Ascom.Unite.Services.DataContracts.ServiceFaults
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The reason for why a F/S that is used in delete-method responses is marked as no longer relevant.
    /// </summary>
    [DataContract]
    public enum DeleteProhibitedReason
    {
        /// <summary>
        /// The write is not irrelevant and there is no reason to think the item should not be refreshed or deleted.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The special case of current interface implementations only neglecting it, not being able to keep up with the nuances of administrativly asserted messages and conditioned delete capability (when or if it makes sense).
        /// </summary>
        [EnumMember]
        ApplicationDoesNotAllowDelete,

        /// <summary>
        /// Lies between ApplicationDoesNotAllowDelete and ReservedObject. Its serialized name and
        /// implicit value 2 shift if members are reordered.
        /// </summary>
        [EnumMember]
        ApplicationLinkedDeleteNotWorking,

        /// <summary>
        /// The object has some external flag marking it as special (not automatically deletable).
        /// </summary>
        [EnumMember]
        ReservedObject
    }
}
