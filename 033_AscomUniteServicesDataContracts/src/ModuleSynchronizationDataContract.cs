/*
 * Reports the progress and outcome of one synchronization run for one module: which module, what
 * action and kind, the run's state, and a text result. The record is identified by Id and
 * Timestamp.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    #region Types

    #region Data Contract
    [DataContract]
    public class ModuleSynchronizationDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string SyncId { get; set; }

        /// <summary>
        /// TotalCount and CurrentCount are independent ints. Nothing in this contract keeps
        /// CurrentCount at or below TotalCount, or either of them non-negative.
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }

        [DataMember]
        public int CurrentCount { get; set; }

        [DataMember]
        public string ResultDescription { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public ModuleSynchronizationActionDataContract Action { get; set; }

        [DataMember]
        public ModuleSynchronizationKindDataContract Kind { get; set; }

        [DataMember]
        public ModuleSynchronizationStateDataContract State { get; set; }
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
