/*
 * Maps an event kind to an image file in the Common.WPF assembly's Images folder and returns it as
 * a relative URI (Get) or as a bitmap (GetImage). Both methods pick the lookup key the same way
 * and read the same static table. A key missing from the table yields undefined.png instead of an
 * error. Nothing is mutated after type initialization, so the methods can be called in any order.
 */
using Ascom.Unite.Presentation.Facades.Models;

using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

using Media = System.Windows.Media;

namespace Ascom.Unite.CriticalAlarm.Presentation.Models
{
    /// <summary>
    /// Logical event kind to image uri mapping.
    /// </summary>
    /// <remarks>
    /// ONLY used for CRITICAL ALARMS, not for message tray, and not for websocket communication right now.
    /// (it is an analog of code in %UNITEROOT%\_Source\Presentation\Ascom.Unite.Presentation.WPF\Views\AlarmTray\DefaultAlarmTrayView.cs).
    /// Files referenced are in the Common.WPF folder, Images subfolder, and not in the Critical Alarm solution.
    /// The answer why it is so is "history decisions and laziness to remove duplication".
    /// But for now this is the easiest and fastest way to support new event kinds in this solution.
    /// </remarks>
    public static class EventKindImageUri
    {
        private const string AssemblyName = "Ascom.Unite.CriticalAlarm.Presentation.Common.WPF";
        /// <summary>
        /// Yields "/Ascom.Unite.CriticalAlarm.Presentation.Common.WPF;component/Images/", the WPF
        /// relative resource form that names another assembly, so Get's URIs resolve into that
        /// assembly rather than the calling one.
        /// </summary>
        private const string ResourcePath = "/" + AssemblyName + ";component/Images/";
        /// <summary>
        /// Fallback file name shared by both methods whenever the selected GUID has no table entry.
        /// </summary>
        private static readonly string UndefinedUri = "undefined.png";

        /// <summary>
        /// Several keys may share one file, e.g. EmergencyCall and PatientMonitorTechnical both map
        /// to emergency_call_blue.png, but every key must be distinct: a repeated GUID makes the
        /// collection initializer throw when the class is first used.
        /// </summary>
        private static readonly Dictionary<Guid, string> UriTable = new Dictionary<Guid, string>
        {
            { EventKindGuids.AssistanceCall,            "nurse_assistance_blue.png" },
            { EventKindGuids.PatientMonitor,            "patient_monitor_blue.png" },
            { EventKindGuids.ServiceCall,               "service_call_blue.png" },
            { EventKindGuids.EmergencyCall,             "emergency_call_blue.png" },
            { EventKindGuids.Medical,                   "medical_alarm_blue.png" },
            { EventKindGuids.PatientMonitorTechnical,   "emergency_call_blue.png" },
            { EventKindGuids.ToiletCall,                "toilet_call_blue.png" },
            { EventKindGuids.Task,                      "task_blue.png" },
            { EventKindGuids.TechnicalCall,             "technical_call_blue.png" },

            /* Service call events */
            { EventKindGuids.NurseCall,                 "nurse_call.png" },
            { EventKindGuids.WorkFlow1,                 "work_flow_1.png" },
            { EventKindGuids.WorkFlow2,                 "work_flow_2.png" },
            { EventKindGuids.WorkFlow3,                 "work_flow_3.png" },
            { EventKindGuids.WorkFlow4,                 "work_flow_4.png" },
            { EventKindGuids.WorkFlow5,                 "work_flow_5.png" },
            { EventKindGuids.CodeA,                     "code_A.png" },
            { EventKindGuids.CodeB,                     "code_B.png" },
            { EventKindGuids.ZoneAlarm,                 "zone_alarm.png" },
            { EventKindGuids.PushButton1,               "pushbutton_1.png" },
            { EventKindGuids.PushButton2,               "pushbutton_2.png" },
            { EventKindGuids.TemperatureAlarm,          "temp_alarm.png" },
            { EventKindGuids.LocationUpdate,            "location_update.png" },

            /* End service call events */

            { EventKindGuids.RtlsAlarm,                 "RTLS_alarm.png" },

            /* Custom alarm category events */
            { EventKindGuids.CategoryA,                 "custom_connect_category_a.png" },
            { EventKindGuids.CategoryB,                 "custom_connect_category_b.png" },
            { EventKindGuids.CategoryC,                 "custom_connect_category_c.png" },
            { EventKindGuids.CategoryD,                 "custom_connect_category_d.png" },
            { EventKindGuids.CategoryE,                 "custom_connect_category_e.png" },
            /* End custom alarm category events */

            { EventKindGuids.ADT,                       "adt.png" },

            /* Pixids */
            { EventKindGuids.MedicalHigh,                "7MedicalHigh125.png" },
            { EventKindGuids.MedicalLow,                 "7MedicalLow125.png" },
            { EventKindGuids.MedicalMedium,              "7MedicalMedium125.png" },
            { EventKindGuids.Security,                   "Security125.png" },
            { EventKindGuids.Errors,                     "ERROR125.png" },
            { EventKindGuids.Presence,                   "Presence125.png" },

            /* Medical Device Event Kind */
            { EventKindGuids.VentilatorAlarms,              "Ventilator.png" },
            { EventKindGuids.AnesthesiaDeliveryAlarms,      "AnesthesiaDeliveryUnit.png" },
            { EventKindGuids.InfusionPumpAlarms,            "InfusionPump.png" },
            { EventKindGuids.BloodFiltrationAlarms,         "BloodFiltration.png" },
            { EventKindGuids.BloodGasAnalyzerAlarms,        "BloodGasAnalyzer.png" },
            { EventKindGuids.HeartLungMachineAlarms,        "HeartLungMachine.png" },
            { EventKindGuids.IncubatorAlarms,               "Incubator.png" },
            { EventKindGuids.LaboratoryInfo,                "LabInformationSystem.png" }
        };

        public static Uri Get(Guid eventKindGuid, Guid iconRef)
        {
            // A non-empty iconRef replaces the event kind entirely, e.g. (AssistanceCall,
            // Guid.Empty) selects nurse_assistance_blue.png while (AssistanceCall, CodeA) selects
            // code_A.png; an iconRef absent from the table gives undefined.png even when the event
            // kind itself is listed.
            Guid szCheck = iconRef != Guid.Empty ? iconRef : eventKindGuid;

            if (UriTable.ContainsKey(szCheck))
            {
                // For Task the result is
                // "/Ascom.Unite.CriticalAlarm.Presentation.Common.WPF;component/Images/task_blue.png",
                // marked relative so it is resolved against the application's base rather than
                // parsed as absolute.
                return new Uri(ResourcePath + UriTable[szCheck], UriKind.Relative);
            }

            return new Uri(ResourcePath + UndefinedUri, UriKind.Relative);

        }

        /// <summary>
        /// Same key selection and fallback as Get, but returns a bitmap through ResourceHelper
        /// instead of a URI.
        /// </summary>
        public static BitmapImage GetImage(Guid eventKindGuid, Guid iconRef)
        {
            Guid szCheck = iconRef != Guid.Empty ? iconRef : eventKindGuid;

            if (UriTable.ContainsKey(szCheck))
            {
                // Unlike Get, the path here carries no assembly prefix; the assembly is passed
                // separately as AssemblyName on the next line, so for Task the path is just
                // "/Images/task_blue.png".
                string resourcePath = "/Images/" + UriTable[szCheck];
                return Ascom.Unite.Presentation.ResourceHelper.GetBitmap(new Uri(resourcePath, UriKind.RelativeOrAbsolute), AssemblyName);
            }
            else
            {
                // Unknown keys load undefined.png from the same assembly, so callers get a bitmap
                // from this branch rather than a missing-entry exception from the table.
                return Ascom.Unite.Presentation.ResourceHelper.GetBitmap(new Uri("/Images/" + UndefinedUri, UriKind.RelativeOrAbsolute), AssemblyName);
            }
        }
    }

}
