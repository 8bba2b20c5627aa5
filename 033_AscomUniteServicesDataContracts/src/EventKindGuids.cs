using System;
using System.Threading.Tasks;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Fixed event kind ids that other parts of the system compare with Kind.Id. Changing a value
    /// breaks any data that already uses it.
    /// </summary>
    public static class EventKindGuids
    {
        /// <summary>
        /// Gets the PatientCall event kind ID.
        /// </summary>
        /// <value>
        /// The PatientCall event kind ID.
        /// </value>
        public static readonly Guid PatientMonitor = new Guid("{CD8E4E3D-A68F-490C-970F-6494D7221548}");

        /// <summary>
        /// Gets the NurseCall event kind ID.
        /// </summary>
        /// <value>
        /// The NurseCall event kind ID.
        /// </value>
        public static readonly Guid NurseCall = new Guid("{DCD04E79-E3D6-4B8D-BE60-8789C2225D41}");

        /// <summary>
        /// Gets the AssistanceCall event kind ID.
        /// </summary>
        /// <value>
        /// The AssistanceCall event kind ID.
        /// </value>
        public static readonly Guid AssistanceCall = new Guid("{B3593253-91F8-49A4-A74C-5F59E66B8FA5}");

        /// <summary>
        /// Gets the ServiceCall event kind ID.
        /// </summary>
        /// <value>
        /// The ServiceCall event kind ID.
        /// </value>
        public static readonly Guid ServiceCall = new Guid("{C092815C-8E94-46DC-8F8D-2189FAA8956F}");

        /// <summary>
        /// Gets the EmergencyCall event kind ID.
        /// </summary>
        /// <value>
        /// The EmergencyCall event kind ID.
        /// </value>
        public static readonly Guid EmergencyCall = new Guid("{488E8318-2699-4E7D-B942-FB2E297D6D18}");

        /// <summary>
        /// Gets the MedicalCall event kind ID.
        /// </summary>
        /// <value>
        /// The MedicalCall event kind ID.
        /// </value>
        public static readonly Guid Medical = new Guid("{957ECB68-4FAC-4306-BC39-655ED5ABF022}");

        /// <summary>
        /// Gets the CodeCall event kind ID.
        /// </summary>
        /// <value>
        /// The CodeCall event kind ID.
        /// </value>
        public static readonly Guid CodeCall = new Guid("{B3735B41-2D81-436F-944D-0C6B5E0EC539}");

        /// <summary>
        /// Gets the PatientCallTechnical event kind ID.
        /// </summary>
        /// <value>
        /// The PatientCallTechnical event kind ID.
        /// </value>
        public static readonly Guid PatientMonitorTechnical = new Guid("{8117F050-5A29-4495-B6A4-22EDDBD3F410}");

        /// <summary>
        /// Gets the Technical event kind ID.
        /// </summary>
        /// <value>
        /// The Technical event kind ID.
        /// </value>
        public static readonly Guid TechnicalCall = new Guid("{CFD76A23-6B38-4BA5-AF79-F5F6D94A71C6}");

        /// <summary>
        /// Gets the ToiletCall event kind ID.
        /// </summary>
        /// <value>
        /// The ToiletCall event kind ID.
        /// </value>
        public static readonly Guid ToiletCall = new Guid("{529AC8E7-58D6-413E-946C-4D2D9A0739B7}");

        /// <summary>
        /// Gets the Task event kind ID.
        /// </summary>
        /// <value>
        /// The Task event kind ID.
        /// </value>
        public static readonly Guid Task = new Guid("{BF9D3C12-D5A9-4552-9B03-197FB694A5CB}");

        /// <summary>
        /// Gets the None event kind ID.
        /// </summary>
        /// <value>
        /// The None event kind ID.
        /// </value>
        public static readonly Guid None = new Guid("{2ffa3c8a-696c-45de-bec2-94be108c9757}");

        /// <summary>
        /// Gets the ZoneAlarm event kind ID.
        /// </summary>
        /// <value>
        /// The ZoneAlarm event kind ID.
        /// </value>
        public static readonly Guid ZoneAlarm = new Guid("{2FD78618-E950-49DF-8638-68B393A0801E}");

        /// <summary>
        /// Gets the TemperatureAlarm event kind ID.
        /// </summary>
        /// <value>
        /// The TemperatureAlarm event kind ID.
        /// </value>
        public static readonly Guid TemperatureAlarm = new Guid("{E50CB351-767D-4119-8484-0D0D985EE2E0}");

        /// <summary>
        /// Gets the PushButton1 event kind ID.
        /// </summary>
        /// <value>
        /// The PushButton1 event kind ID.
        /// </value>
        public static readonly Guid PushButton1 = new Guid("{AEAAC1B6-B970-4936-94F1-BA23D46EAA87}");

        /// <summary>
        /// Gets the PushButton2 event kind ID.
        /// </summary>
        /// <value>
        /// The PushButton2 event kind ID.
        /// </value>
        public static readonly Guid PushButton2 = new Guid("{25488A6D-95B9-4C3D-BA48-18BF2ACF67DA}");

        /// <summary>
        /// Gets the RtlsAlarm event kind ID.
        /// </summary>
        /// <value>
        /// The RtlsAlarm event kind ID.
        /// </value>
        public static readonly Guid RtlsAlarm = new Guid("{E90A4EB1-4C9E-4B3F-9A1A-BCAF1B144D83}");

        /// <summary>
        /// Gets the RtlsLocationUpdate event kind ID.
        /// </summary>
        /// <value>
        /// The RtlsLocationUpdate event kind ID.
        /// </value>
        public static readonly Guid LocationUpdate = new Guid("{81A61982-338A-40D5-B145-F7091CA9AB93}");

        /// <summary>
        /// Five workflow kinds with separate ids. Do not reuse these values for other kinds.
        /// </summary>
        public static readonly Guid WorkFlow1 = new Guid("{5218c08b-bd11-479b-a42b-7b92c4157d15}");
        public static readonly Guid WorkFlow2 = new Guid("{AAC3B9DA-4DDF-4649-B348-8DEAA66DE80E}");
        public static readonly Guid WorkFlow3 = new Guid("{35851FE0-1E95-4D31-BA7B-AD004A42B97B}");
        public static readonly Guid WorkFlow4 = new Guid("{FF1F183F-CA0A-46DA-B6F4-D6A1480E18A8}");
        public static readonly Guid WorkFlow5 = new Guid("{51823DB7-12E3-4649-B762-4A1FD2F08C76}");

        // Code
        public static readonly Guid CodeA = new Guid("{B3735B41-2D81-436F-944D-0C6B5E0EC539}");
        public static readonly Guid CodeB = new Guid("{7AE970B7-84DE-456B-A458-18D664448876}");

        // Calls
        public static readonly Guid CategoryA = new Guid("{7962E70C-D008-4053-84A3-727AD927A910}");
        /// <summary>
        /// Call category kinds that continue from CategoryA.
        /// </summary>
        public static readonly Guid CategoryB = new Guid("{0C9F401B-BA4E-4662-842A-897AE9BD4A31}");
        public static readonly Guid CategoryC = new Guid("{3837DDBA-088C-42ED-8AB6-81D17F2F176F}");
        public static readonly Guid CategoryD = new Guid("{1E7F2D08-65C9-4730-A178-A2F390CEE7BB}");
        public static readonly Guid CategoryE = new Guid("{6DCACD9C-CB4C-4964-9C28-FD34DEB775FF}");

        /// <summary>
        /// ADT and error event kinds.
        /// </summary>
        public static readonly Guid ADT = new Guid("{3C2188A3-A474-4B55-9277-14D90CE64A0C}");
        public static readonly Guid Errors = new Guid("{39C6EEB8-706C-403C-AE93-A8C5105D990B}");

        /// <summary>
        /// Security and presence event kinds.
        /// </summary>
        public static readonly Guid Security = new Guid("{ADD25C8C-EF18-4E3B-83CE-72F6ECC9C928}");
        public static readonly Guid Presence = new Guid("{5BB59F04-828D-48EA-8979-A5E49CE20F79}");

        /// <summary>
        /// Medical kinds at three priority levels, separate from the Medical id.
        /// </summary>
        public static readonly Guid MedicalHigh = new Guid("{DB10B649-B389-44DB-8343-70B3B3A5AB2D}");
        public static readonly Guid MedicalMedium = new Guid("{6705BCBE-58EE-43D6-B5A6-400AF831E731}");
        public static readonly Guid MedicalLow = new Guid("{41124AC0-B118-41ED-87F9-CB6EE68DB244}");

        /// <summary>
        /// Kinds for medical device alarms, one id per device type.
        /// </summary>
        public static readonly Guid VentilatorAlarms = new Guid("{8306D526-C22A-44A2-B611-04D380E29EE3}");
        public static readonly Guid AnesthesiaDeliveryAlarms = new Guid("{530453AF-6A75-48DF-8FB6-26444F0EA446}");
        public static readonly Guid InfusionPumpAlarms = new Guid("{B3B789AF-222B-4610-AD62-2AE5584AE04C}");
        public static readonly Guid BloodFiltrationAlarms = new Guid("{73370531-7A0C-464F-90EF-87371DCABB28}");
        public static readonly Guid BloodGasAnalyzerAlarms = new Guid("{B18520A2-3C37-47C5-8C69-07F2729E3269}");
        public static readonly Guid HeartLungMachineAlarms = new Guid("{3EF4B8B9-5B7E-49BB-9233-EB77F2BCEC5E}");
        public static readonly Guid IncubatorAlarms = new Guid("{A0FABDD8-A50C-47F4-8BF8-86CC81952B13}");

        /// <summary>
        /// Kind for laboratory information events.
        /// </summary>
        public static readonly Guid LaboratoryInfo = new Guid("{B350A9C4-022A-47B0-A67C-DAFB74F2AC35}");

        /// <summary>
        /// Bed and scale device kinds.
        /// </summary>
        public static readonly Guid Bed = new Guid("{78fa597c-2d87-43ff-86b7-3ad5962c4fe9}");
        public static readonly Guid Scale = new Guid("{35f2dd92-166d-4808-af7f-14af2c994bd0}");

        /// <summary>
        /// Pump and thermoregulation device kinds.
        /// </summary>
        public static readonly Guid SyringePump = new Guid("{85328965-6f78-4c1f-8d66-83980d70c3bb}");
        public static readonly Guid VolumetricPump = new Guid("{5d8953ee-3d2a-4776-ab5d-2806a92b6c27}");
        public static readonly Guid FeedingPump = new Guid("{255b644b-28d9-4b1c-a059-3e5c80e2d07b}");
        public static readonly Guid BalloonPump = new Guid("{083dc3ce-2952-4cc8-9260-6c62c36a164e}");
        public static readonly Guid ThermoRegulationDevice = new Guid("{dae5d96a-6846-4b03-bff8-f0fd55333e28}");

        /// <summary>
        /// CDSS, fire and X-ray event kinds.
        /// </summary>
        public static readonly Guid CDSS = new Guid("{ad04d02b-41a3-41ed-92ea-79ff075ef3ed}");
        public static readonly Guid Fire = new Guid("{9C3D0583-3C17-49CF-B7D3-008B8F3A9F2E}");
        public static readonly Guid Xray = new Guid("{30C54AA0-7EE5-4FE6-ACFE-124E3124535C}");
    }
}
