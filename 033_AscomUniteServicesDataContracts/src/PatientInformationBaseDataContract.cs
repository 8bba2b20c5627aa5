/*
 * The root of the patient contracts, holding a string Id, a string PatientId and a state enum. All
 * three are omitted when they are null or at the enum's zero value, and derived contracts add
 * their members after these.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientInformationBaseDataContract
    {
        [DataMember(EmitDefaultValue = false)]
        public string Id { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PatientId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PatientInformationStateEnumDataContract State { get; set; }
    }
    #endregion

    #region Additional

    #endregion

    #endregion

    #region Services


    #endregion

    #region Helper

    #endregion
}
