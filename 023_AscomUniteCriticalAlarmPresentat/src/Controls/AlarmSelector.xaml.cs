using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    public enum AlarmTypeState
    {
        /// <summary>
        /// The undefined state
        /// </summary>
        Undefined,

        /// <summary>
        /// Nothing is checked
        /// </summary>
        Empty,

        /// <summary>
        /// Some elements are checked
        /// </summary>
        Partial,

        /// <summary>
        /// All elements are checked
        /// </summary>
        Complete,

        // The names the assignment screen uses for an event type's assignment state.
        None = Empty,
        /// <summary>
        /// Aliases share their targets' values, so a switch cannot have cases for both Partial and
        /// NotFullyAssigned, and ToString may return either name.
        /// </summary>
        NotFullyAssigned = Partial,
        Assigned = Complete,
        /// <summary>
        /// Overridden takes Assigned + 1 = 4, the only value here without an earlier name.
        /// </summary>
        Overridden
    }

    public enum AlarmSelectorAlarmType
    {
        /// <summary>
        /// None selected
        /// </summary>
        None,

        /// <summary>
        /// All types of alarms
        /// </summary>
        All,

        /// <summary>
        /// Values come from position: None is 0, PatientMonitor is 2 and CDSS is 54. Inserting a
        /// member shifts every later value.
        /// </summary>
        PatientMonitor,
        NurseCall,
        AssistanceCall,
        ServiceCall,
        EmergencyCall,
        Medical,
        CodeBlue,
        PatientMonitorTechnical,
        ToiletCall,
        Task,
        TechnicalEquipmentCall,
        WorkFlow,
        WorkFlow1,
        WorkFlow2,
        WorkFlow3,
        WorkFlow4,
        WorkFlow5,
        CodeA,
        CodeB,
        RtlsAlarm,
        ZoneAlarm,
        TemperatureAlarm,
        PushButton1,
        PushButton2,
        LocationUpdate,
        CategoryA,
        CategoryB,
        CategoryC,
        CategoryD,
        CategoryE,
        ADT,
        Errors,
        Security,
        Presence,
        MedicalHigh,
        MedicalMedium,
        MedicalLow,
        VentilatorAlarms,
        AnesthesiaDeliveryAlarms,
        InfusionPumpAlarms,
        BloodFiltrationAlarms,
        BloodGasAnalyzerAlarms,
        HeartLungMachineAlarms,
        IncubatorAlarms,
        LaboratoryInfo,
        Bed,
        Scale,
        SyringePump,
        VolumetricPump,
        FeedingPump,
        BalloonPump,
        ThermoRegulationDevice,
        CDSS,

        // The names the assignment screen uses for the same alarm types.
        Zone = ZoneAlarm,
        PrioA = CategoryA,
        PrioB = CategoryB,
        PrioC = CategoryC,
        PrioD = CategoryD,
        PrioE = CategoryE,
        Workflow1 = WorkFlow1,
        Workflow2 = WorkFlow2,
        Workflow3 = WorkFlow3,
        Workflow4 = WorkFlow4,
        Workflow5 = WorkFlow5,
        TemperatureLow = TemperatureAlarm,
        ResuscitationAlarm = CodeBlue,
        RealTimeLocation = RtlsAlarm,
        /// <summary>
        /// A member added below this one without a value would get Medical + 1 = 8 and equal
        /// CodeBlue.
        /// </summary>
        MedicalDuress = Medical
    }
}
