/*
 * Wraps one text value, and a null Text is left out of the message.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class PatientInformationAmbulatoryStatusDataContract
    {
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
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
