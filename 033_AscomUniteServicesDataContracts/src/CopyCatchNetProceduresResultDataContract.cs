using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts {
    /// <summary>
    /// Result of a copy: whether the item was deleted, plus the procedure involved.
    /// </summary>
    [DataContract]
    public class CopyCatchNetProceduresResultDataContract {
        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public CatchNetProcedureDataContract CatchNetProcedure { get; set; }
    }
}
