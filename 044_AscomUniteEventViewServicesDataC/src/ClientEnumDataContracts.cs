/*
 * Defines the enumerations that client and service exchange for patient-info edits, default views,
 * event colours, dispatch actions and states, priorities, sorting and location modes. Each type is
 * marked DataContract and each member EnumMember, so the serializer writes members by name.
 * Renaming a member changes the wire value, and a numeric value that matches no member cannot be
 * serialized.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public enum EditPatientInfoActionEnumDataContract
    {
        [EnumMember]
        Create,

        [EnumMember]
        Update,

        [EnumMember]
        Delete,
    }

    [DataContract]
    public enum ClientDefaultViewEnumDataContract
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
    public enum ActiveEventColorEnumDataContract
    {
        [EnumMember]
        Red,

        [EnumMember]
        Green,

        [EnumMember]
        Blue,

        [EnumMember]
        Yellow,

        [EnumMember]
        Orange,

        [EnumMember]
        Cyan,

        [EnumMember]
        Purple,

        [EnumMember]
        Brown,

        [EnumMember]
        Burgundy,

        [EnumMember]
        Pink,

        [EnumMember]
        Grey,

        [EnumMember]
        Black,

        [EnumMember]
        White,

        /// <summary>
        /// NotSet comes last here, so a field of this type left at its zero default reads as Red,
        /// not NotSet.
        /// </summary>
        [EnumMember]
        NotSet
    }

    [DataContract]
    public enum ActiveEventDispatchActionTypeEnumDataContract
    {
        [EnumMember]
        UpdateEvent,

        [EnumMember]
        ClearEvent,

        [EnumMember]
        ContinueEvent,

        /// <summary>
        /// NotSet is also last here, so the zero default of this type is UpdateEvent.
        /// </summary>
        [EnumMember]
        NotSet
    }

    [DataContract]
    public enum ActiveEventDispatchStateEnumDataContract
    {
        /// <summary>
        /// NotSet is placed first, so unlike the colour and action enums, the zero default of this
        /// type is NotSet.
        /// </summary>
        [EnumMember]
        NotSet,

        [EnumMember]
        WaitingForDispatch,

        [EnumMember]
        DispatchedToIndividual,

        [EnumMember]
        DispatchedToAutomaticRedirection,

        [EnumMember]
        Dismissed
    }

    [DataContract]
    public enum ActiveEventPriorityEnumDataContract
    {
        /// <summary>
        /// Alarm is first, so an unset priority defaults to Alarm.
        /// </summary>
        [EnumMember]
        Alarm,

        [EnumMember]
        High,

        [EnumMember]
        Medium,

        [EnumMember]
        Low,

        [EnumMember]
        Info
    }

    /// <summary>
    /// It has the same member names in the same order as ActiveEventPriorityEnumDataContract, so a
    /// cast by numeric value between the two maps each level to the one with the same name.
    /// </summary>
    [DataContract]
    public enum ClientEventPriorityFilterEnumDataContract
    {
        [EnumMember]
        Alarm,

        [EnumMember]
        High,

        [EnumMember]
        Medium,

        [EnumMember]
        Low,

        [EnumMember]
        Info,
    }

    [DataContract]
    public enum ClientEventSortEnumDataContract
    {
        [EnumMember]
        Priority,

        [EnumMember]
        Time,
    }

    [DataContract]
    public enum ClientLocationModeEnumDataContract
    {
        [EnumMember]
        All,

        [EnumMember]
        Split,

        [EnumMember]
        Specific,
    }
}
