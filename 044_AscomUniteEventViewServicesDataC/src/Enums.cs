/*
 * Declares the enumerations used by the EventView service data contracts. Every enum here except
 * ServiceStatus is marked DataContract, and each of its members is marked EnumMember, so
 * DataContractSerializer reads and writes them by member name rather than by number. Adding,
 * renaming or removing a member therefore changes what the peer on the other side of the wire must
 * accept. ServiceStatus carries no contract attributes and is the type of the status exposed by
 * ISupervision.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    /// <summary>
    /// Attending is the only member, so it is also this type's default value (0): a field of this
    /// type that is never assigned still reads as Attending.
    /// </summary>
    [DataContract]
    public enum PatientInfoDoctorTypeEnumDataContract
    {
        [EnumMember]
        Attending
    }

    [DataContract]
    public enum PatientInfoGenderTypeEnumDataContract
    {
        [EnumMember]
        Male,
        [EnumMember]
        Female,
        [EnumMember]
        Other,
        /// <summary>
        /// The default value of this enum is Male (0), not Undefined, so a field that is never
        /// assigned serializes as Male unless Undefined is set explicitly.
        /// </summary>
        [EnumMember]
        Undefined
    }

    [DataContract]
    public enum PatientInfoLocationTypeEnumDataContract
    {
        [EnumMember]
        Admitted,
        [EnumMember]
        Previous,
        [EnumMember]
        Temporary
    }

    [DataContract]
    public enum PatientInfoPatientStatusEnumDataContract
    {
        [EnumMember]
        Routine,
        [EnumMember]
        Urgent,
        [EnumMember]
        Emergent,
        /// <summary>
        /// As with gender, the default here is Routine (0), so NotSet only appears when it is
        /// assigned explicitly.
        /// </summary>
        [EnumMember]
        NotSet
    }

    [DataContract]
    public enum PatientInfoPrecautionActionEnumDataContract
    {
        [EnumMember]
        Set,
        [EnumMember]
        Clear
    }

    [DataContract]
    public enum PatientInfoPrecautionNameEnumDataContract
    {
        /// <summary>
        /// Members serialize under their exact identifiers, so abbreviations such as IV, NPO, IO
        /// and NINP must be spelled the same way by both sides.
        /// </summary>
        [EnumMember]
        IV,
        [EnumMember]
        FallRisk,
        [EnumMember]
        Diet,
        [EnumMember]
        Touch,
        [EnumMember]
        NPO,
        [EnumMember]
        Isolation,
        [EnumMember]
        Allergy,
        [EnumMember]
        IO,
        [EnumMember]
        NINP,
        [EnumMember]
        Wander,
        [EnumMember]
        Other
    }

    [DataContract]
    public enum PatientInfoStateEnumDataContract
    {
        [EnumMember]
        Created,
        [EnumMember]
        Admitted,
        [EnumMember]
        Discharged
    }

    [DataContract]
    public enum EventViewSourceTypeEnumDataContract
    {
        [EnumMember]
        Organization,
        [EnumMember]
        Console
    }

    [DataContract]
    public enum EventViewClientSettingPropertyTypeEnumDataContract
    {
        [EnumMember]
        DisplayUserProfileImage,
        [EnumMember]
        DisplayActiveEventTimer,
        [EnumMember]
        DisplayEsclationChain,
        [EnumMember]
        DisplayAssignedNurse,
        [EnumMember]
        DisplayAcknowledgedNurse,
        [EnumMember]
        DisplayStaffList,
        [EnumMember]
        PlayEventSound,
        [EnumMember]
        Fullscreen,
        [EnumMember]
        ShowLocationFilter,
        [EnumMember]
        ShowPriorityFilter,
        [EnumMember]
        ShowEventTypeFilter,
        [EnumMember]
        RepeatEventSounds, // Data for this is set from settings global
        [EnumMember]
        ShowPresenceInGreenInBedView,
        [EnumMember]
        DisableRecipientList,
        [EnumMember]
        DisableMessageButton,
        [EnumMember]
        ShowSystemStatusWarnings,
        [EnumMember]
        OrderStaffByLastName
    }

    [DataContract]
    public enum ViewTypeDataContract
    {
        [EnumMember]
        ListView,
        [EnumMember]
        BedView,
        [EnumMember]
        PatientView,
        [EnumMember]
        TaskView,
        [EnumMember]
        GreaseboardView,
        [EnumMember]
        ReportView
    }

    [DataContract]
    public enum GlobalSettingTypeEnumDataContract
    {
        [EnumMember]
        EnableDismiss,
        [EnumMember]
        EnableRtls,
        [EnumMember]
        CallConnectServiceUrl,
        [EnumMember]
        ShowTimeAccepted,
        [EnumMember]
        EnableAcceptorReminders,
        [EnumMember]
        AllowDispatchToAnyLevel,
        [EnumMember]
        AllowStartAutomaticRedirectionAtUserSelectedLevel,
        [EnumMember]
        ShouldPassAuthenticationHeaderCallConnect
    }

    [DataContract]
    public enum TaskTypeEnumDataContract
    {
        [EnumMember]
        ServiceTask,
        [EnumMember]
        RoundingTask
    }

    /// <summary>
    /// Stopped is the first member (0), so a new field or default(ServiceStatus) starts as Stopped.
    /// </summary>
    public enum ServiceStatus
    {
        Stopped,
        Standby,
        Running
    }
}
