/*
 * Four independent permission flags, one for each of create, read, update and delete. All of them
 * are false by default, so a read-only grant has Read true and the other three false.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class OperationDataContract
    {
        [DataMember]
        public bool Create { get; set; }

        [DataMember]
        public bool Read { get; set; }

        [DataMember]
        public bool Update { get; set; }

        [DataMember]
        public bool Delete { get; set; }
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
