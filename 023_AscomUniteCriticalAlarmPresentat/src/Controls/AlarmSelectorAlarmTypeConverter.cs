/*
 * Converts in both directions between AlarmSelectorAlarmType values and nullable event kind Guids
 * by scanning one static table of pairs from the front. AsEventKindGuid and
 * AsAlarmSelectorAlarmType turn a failed lookup into a KeyNotFoundException.
 * AsAlarmSelectorAlarmTypeOrNone returns AlarmSelectorAlarmType.None instead. The table is the
 * only place that pairs the two, so a value added to the enum must also get a pair there, or every
 * conversion of it throws. Order matters, because the first matching pair wins in either
 * direction.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    // This enum can be used to select the event type to use in the alarm view. It is directly mapped to the gui functionality.
    // When extending the enum make sure to also extend the mapping of this extension when using it in another project.
    // This is the single point where a guid is linked to a value of the enum.
    public static class AlarmSelectorAlarmTypeConverter
    {
        /// <summary>
        /// Returns the Guid of the first pair whose enum value matches. All is paired with null, so
        /// All returns null rather than throwing. None has no pair, so it throws
        /// KeyNotFoundException.
        /// </summary>
        public static Guid? AsEventKindGuid(this AlarmSelectorAlarmType alarmType)
        {
            try
            {
                return alarmTypeMapping.First(item => item.Item1 == alarmType).Item2;
            }
            catch (InvalidOperationException)
            {
                // First throws InvalidOperationException when no pair matches, and only that case
                // is caught. It is rethrown as a KeyNotFoundException that names the value, so
                // callers see a lookup failure instead of a LINQ error. The caught exception is
                // not passed on as the inner exception.
                throw new KeyNotFoundException($"Could not convert alarm type {alarmType} into corresponding event kind guid. Check the AlarmSelectorAlarmTypeConverter class!");
            }
        }

        /// <summary>
        /// Reverse lookup on the Guid column. Both sides of the comparison are Guid?, so a null
        /// argument matches the All pair and returns All. A Guid with no pair throws
        /// KeyNotFoundException.
        /// </summary>
        public static AlarmSelectorAlarmType AsAlarmSelectorAlarmType(this Guid? eventKindGuid)
        {
            try
            {
                // If two pairs carried the same Guid, the earlier one in the table would be
                // returned, and the later enum value could never come out of this method.
                return alarmTypeMapping.First(item => item.Item2 == eventKindGuid).Item1;
            }
            catch (InvalidOperationException)
            {
                throw new KeyNotFoundException($"Could not convert event kind guid {eventKindGuid} into corresponding alarm type. Check the AlarmSelectorAlarmTypeConverter class!");
            }
        }

        /// <summary>
        /// Non-throwing variant for a plain Guid. A non-nullable Guid never equals the null in the
        /// All pair, so All is never returned here, and any unmatched Guid yields None.
        /// </summary>
        public static AlarmSelectorAlarmType AsAlarmSelectorAlarmTypeOrNone(this Guid eventKindGuid)
        {
            // FirstOrDefault returns a null Tuple reference when nothing matches. That is why the
            // next line tests result for null instead of catching an exception.
            var result = alarmTypeMapping.FirstOrDefault(item => item.Item2 == eventKindGuid);
            // Example: a Guid that appears in no pair gives a null result and returns None.
            // EventKindGuids.Medical finds the Medical pair and returns Medical.
            return result is null ? AlarmSelectorAlarmType.None : result.Item1;
        }

        /// <summary>
        /// Pairs of an enum value and an event kind Guid, built once when the class is first used.
        /// Each lookup walks the table from the start. The two names in a pair need not match:
        /// TechnicalEquipmentCall pairs with EventKindGuids.TechnicalCall. An
        /// AlarmSelectorEventType whose EventKindId comes from the All pair holds null, and
        /// AlarmViewSelector.UpdateVisualState draws that with a light grey border.
        /// </summary>
        private static Tuple<AlarmSelectorAlarmType, Guid?>[] alarmTypeMapping =
            new[]
            {
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.All, null),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.AssistanceCall, EventKindGuids.AssistanceCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CodeA, EventKindGuids.CodeA),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CodeB, EventKindGuids.CodeB),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.EmergencyCall, EventKindGuids.EmergencyCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Medical, EventKindGuids.Medical),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.NurseCall, EventKindGuids.NurseCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.PatientMonitor, EventKindGuids.PatientMonitor),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.PatientMonitorTechnical, EventKindGuids.PatientMonitorTechnical),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.ServiceCall, EventKindGuids.ServiceCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.TechnicalEquipmentCall, EventKindGuids.TechnicalCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.ToiletCall, EventKindGuids.ToiletCall),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Task, EventKindGuids.Task),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.WorkFlow1, EventKindGuids.WorkFlow1),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.WorkFlow2, EventKindGuids.WorkFlow2),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.WorkFlow3, EventKindGuids.WorkFlow3),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.WorkFlow4, EventKindGuids.WorkFlow4),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.WorkFlow5, EventKindGuids.WorkFlow5),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.RtlsAlarm, EventKindGuids.RtlsAlarm),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.ZoneAlarm, EventKindGuids.ZoneAlarm),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.TemperatureAlarm, EventKindGuids.TemperatureAlarm),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.PushButton1, EventKindGuids.PushButton1),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.PushButton2, EventKindGuids.PushButton2),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.LocationUpdate, EventKindGuids.LocationUpdate),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CategoryA, EventKindGuids.CategoryA),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CategoryB, EventKindGuids.CategoryB),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CategoryC, EventKindGuids.CategoryC),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CategoryD, EventKindGuids.CategoryD),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CategoryE, EventKindGuids.CategoryE),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.ADT, EventKindGuids.ADT),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Errors, EventKindGuids.Errors),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Security, EventKindGuids.Security),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Presence, EventKindGuids.Presence),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.MedicalHigh, EventKindGuids.MedicalHigh),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.MedicalMedium, EventKindGuids.MedicalMedium),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.MedicalLow, EventKindGuids.MedicalLow),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.VentilatorAlarms, EventKindGuids.VentilatorAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.AnesthesiaDeliveryAlarms, EventKindGuids.AnesthesiaDeliveryAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.InfusionPumpAlarms, EventKindGuids.InfusionPumpAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.BloodFiltrationAlarms, EventKindGuids.BloodFiltrationAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.BloodGasAnalyzerAlarms, EventKindGuids.BloodGasAnalyzerAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.HeartLungMachineAlarms, EventKindGuids.HeartLungMachineAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.IncubatorAlarms, EventKindGuids.IncubatorAlarms),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.LaboratoryInfo, EventKindGuids.LaboratoryInfo),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Bed, EventKindGuids.Bed),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.Scale, EventKindGuids.Scale),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.SyringePump, EventKindGuids.SyringePump),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.VolumetricPump, EventKindGuids.VolumetricPump),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.FeedingPump, EventKindGuids.FeedingPump),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.BalloonPump, EventKindGuids.BalloonPump),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.ThermoRegulationDevice, EventKindGuids.ThermoRegulationDevice),
                Tuple.Create<AlarmSelectorAlarmType, Guid?>(AlarmSelectorAlarmType.CDSS, EventKindGuids.CDSS)
            };
    }
}
