namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Action performed on a patient information; used when sending patient information messages (Then, deleted).
    /// </summary>
    [DataContract]
    public enum PatientInformationActionTypeEnumDataContract
    {
        /// <summary>
        /// Relevant for patient information, is an entity that has just been created.
        /// </summary>
        [EnumMember]
        Create,

        /// <summary>
        /// Relevant for patient information, is an entity that is already created and its data has just been updated in the system.
        /// </summary>
        [EnumMember]
        Update,

        /// <summary>
        /// <para>Relevant for patient information, is an entity that is deleted from the system.</para>
        /// <para>Note that a patient information being deleted would have at least send out the main action Create first, whether in a separate message or in the chunked one.</para>.
        /// </summary>
        [EnumMember]
        Delete
    }
}
