using System;
using System.Collections.Generic;
using System.ServiceModel;
using Ascom.Unite.Services.Authorization;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Interfaces
{
    /// <summary>
    /// Not marked DataContract, so WCF serializes it by member names with implicit values 0 to 5;
    /// adding members at the end keeps the existing values.
    /// </summary>
    public enum PatientUpdateKind
    {
        /// <summary>
        /// Can be used when operations service receive an admit message.
        /// </summary>
        Admitted,

        /// <summary>
        /// Can be used when operations service receive an discharge message.
        /// </summary>
        Discharged,

        /// <summary>
        /// Can be used when operations service receive an move message.
        /// </summary>
        Moved,

        /// <summary>
        /// Can be used when operations service receive an precation changed message.
        /// </summary>
        PrecationChanged,

        /// <summary>
        /// Can be used when operations service receive an patient refreshed message.
        /// </summary>
        Refreshed,

        /// <summary>
        /// Can be used when nurse exits the floor.
        /// </summary>
        NurseExit
    };

    /// <summary>
    /// WCF interface for Rounding Timer Service.
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite")]
    public interface IRoundingTimerService : IServiceSupervision, IServiceBase
    {
        /// <summary>
        /// Used for updating rounding timer.
        /// </summary>
        [OperationContract]        
        [RequireClaim("urn:claim:unite/service", "RoundingTimerWrite", false)]
        string UpdateRoundingTimer(RoundingTimerContract roundingTimer);

        /// <summary>
        /// Used for start rounding timer.
        /// </summary>
        [OperationContract]        
        [RequireClaim("urn:claim:unite/service", "RoundingTimerStart", false)]
        string StartRoundingTimer(RoundingTimerContract roundingTimer);

        /// <summary>
        /// Used for stopping timer.
        /// </summary>
        [OperationContract]        
        [RequireClaim("urn:claim:unite/service", "RoundingTimerStop", false)]
        string StopRoundingTimer(string triggerId);

        /// <summary>
        /// Used for updating patients.
        /// </summary>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "RoundingTimerWrite", false)]
        void PatientUpdate(IEnumerable<PatientInformationDataContract> patientInfos, PatientUpdateKind kind);

        /// <summary>
        /// Used for nurse presence.
        /// </summary>
        [OperationContract]
        [RequireClaim("urn:claim:unite/service", "RoundingTimerWrite", false)]
        void NursePresence(Boolean isPresent, Int32 locationId, Int32 roleLevel, PatientInformationDataContract patientInfo);
    }


    /// <summary>
    /// WCF interface for Async Rounding Timer Service
    /// </summary>
    [ServiceContract(Namespace = "http://ascom.com/Unite", Name = "IRoundingTimerService")]
    public interface IRoundingTimerServiceAsync
    {
        /// <summary>
        /// Use for updating rounding timer.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginUpdateRoundingTimer(RoundingTimerContract roundingTimer, AsyncCallback callback, object asyncState);
        /// <summary>
        /// End methods carry no OperationContract; WCF pairs each with its Begin method by name, so
        /// both names must change together.
        /// </summary>
        string EndUpdateRoundingTimer(IAsyncResult result);

        /// <summary>
        /// Use for start rounding timer.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginStartRoundingTimer(RoundingTimerContract roundingTimer, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Returns the same string result as the synchronous StartRoundingTimer.
        /// </summary>
        string EndStartRoundingTimer(IAsyncResult result);

        /// <summary>
        /// Use for stopping timer.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginStopRoundingTimer(string triggerId, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Its result matches StopRoundingTimer's string return.
        /// </summary>
        string EndStopRoundingTimer(IAsyncResult result);

        /// <summary>
        /// Use for updating patients.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginPatientUpdate(IEnumerable<PatientInformationDataContract> patientInfos, PatientUpdateKind kind, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Call even when there is no result, so that faults raised by PatientUpdate reach the
        /// caller.
        /// </summary>
        void EndPatientUpdate(IAsyncResult result);

        /// <summary>
        /// Use for nurse presence.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        IAsyncResult BeginNursePresence(Boolean isPresent, Int32 locationId, Int32 roleLevel, PatientInformationDataContract patientInfo, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Rethrows any fault from NursePresence; it must still be called to finish the Begin/End
        /// pair.
        /// </summary>
        void EndNursePresence(IAsyncResult result);
    }
}
