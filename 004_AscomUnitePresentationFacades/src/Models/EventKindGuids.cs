/*
 * Holds a fixed Guid for each named event kind, parsed once from a braced string when the class is
 * first initialized. The values are plain data with no behavior. Because EventKindModel compares
 * and hashes by its Id Guid alone, an event kind can be matched against one of these constants by
 * Id. The Guid constructor accepts the braced format in any letter case, so lower-case strings
 * such as WorkFlow1 or Bed parse the same way as the upper-case ones.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
	/// <summary>
	/// A static class cannot be instantiated, so the values are reached only as
	/// EventKindGuids.Name. The fields are static readonly rather than const because C# does not
	/// allow a Guid constant. Their initializers run in textual order the first time any member is
	/// touched. If one of the strings were malformed, the Guid constructor would throw a
	/// FormatException during type initialization, and callers would see it as a
	/// TypeInitializationException on their first access to any field.
	/// </summary>
	public static class EventKindGuids
	{
		/// <summary>Patient Monitor</summary>
		public static readonly Guid PatientMonitor = new("{CD8E4E3D-A68F-490C-970F-6494D7221548}");

		/// <summary>Nurse Call</summary>
		public static readonly Guid NurseCall = new("{DCD04E79-E3D6-4B8D-BE60-8789C2225D41}");
		
		/// <summary>Assistance Call</summary>
		public static readonly Guid AssistanceCall = new("{B3593253-91F8-49A4-A74C-5F59E66B8FA5}");

		/// <summary>Service Call</summary>
		public static readonly Guid ServiceCall = new("{C092815C-8E94-46DC-8F8D-2189FAA8956F}");

		/// <summary>Emergency Call</summary>
		public static readonly Guid EmergencyCall = new("{488E8318-2699-4E7D-B942-FB2E297D6D18}");

		/// <summary>Medical</summary>
		public static readonly Guid Medical = new("{957ECB68-4FAC-4306-BC39-655ED5ABF022}");
		
		/// <summary>Patient Monitor Technical</summary>
		public static readonly Guid PatientMonitorTechnical = new("{8117F050-5A29-4495-B6A4-22EDDBD3F410}");
		
		/// <summary>Technical Call</summary>
		public static readonly Guid TechnicalCall = new("{CFD76A23-6B38-4BA5-AF79-F5F6D94A71C6}");

		/// <summary>Toilet Call</summary>
		public static readonly Guid ToiletCall = new("{529AC8E7-58D6-413E-946C-4D2D9A0739B7}");

		/// <summary>Task</summary>
		public static readonly Guid Task = new("{BF9D3C12-D5A9-4552-9B03-197FB694A5CB}");

		/// <summary>Zone Alarm</summary>
		public static readonly Guid ZoneAlarm = new("{2FD78618-E950-49DF-8638-68B393A0801E}");

		/// <summary>Temperature Alarm</summary>
		public static readonly Guid TemperatureAlarm = new("{E50CB351-767D-4119-8484-0D0D985EE2E0}");

		/// <summary>Push Button 1</summary>
		public static readonly Guid PushButton1 = new("{AEAAC1B6-B970-4936-94F1-BA23D46EAA87}");

		/// <summary>Push Button 2</summary>
		public static readonly Guid PushButton2 = new("{25488A6D-95B9-4C3D-BA48-18BF2ACF67DA}");

		/// <summary>Rtls Alarm</summary>
		public static readonly Guid RtlsAlarm = new("{E90A4EB1-4C9E-4B3F-9A1A-BCAF1B144D83}");

		/// <summary>Location Update</summary>
		public static readonly Guid LocationUpdate = new("{81A61982-338A-40D5-B145-F7091CA9AB93}");

		/// <summary>Workflow 1</summary>
		public static readonly Guid WorkFlow1 = new("{5218c08b-bd11-479b-a42b-7b92c4157d15}");

		/// <summary>Workflow 2</summary>
		public static readonly Guid WorkFlow2 = new("{AAC3B9DA-4DDF-4649-B348-8DEAA66DE80E}");

		/// <summary>Workflow 3</summary>
		public static readonly Guid WorkFlow3 = new("{35851FE0-1E95-4D31-BA7B-AD004A42B97B}");

		/// <summary>Workflow 4</summary>
		public static readonly Guid WorkFlow4 = new("{FF1F183F-CA0A-46DA-B6F4-D6A1480E18A8}");

		/// <summary>Workflow 5</summary>
		public static readonly Guid WorkFlow5 = new("{51823DB7-12E3-4649-B762-4A1FD2F08C76}");

		/// <summary>Code A</summary>
		public static readonly Guid CodeA = new("{B3735B41-2D81-436F-944D-0C6B5E0EC539}");

		/// <summary>Code B</summary>
		public static readonly Guid CodeB = new("{7AE970B7-84DE-456B-A458-18D664448876}");

		/// <summary>Category A</summary>
		public static readonly Guid CategoryA = new("{7962E70C-D008-4053-84A3-727AD927A910}");

		/// <summary>Category B</summary>
		public static readonly Guid CategoryB = new("{0C9F401B-BA4E-4662-842A-897AE9BD4A31}");

		/// <summary>Category C</summary>
		public static readonly Guid CategoryC = new("{3837DDBA-088C-42ED-8AB6-81D17F2F176F}");

		/// <summary>Category D</summary>
		public static readonly Guid CategoryD = new("{1E7F2D08-65C9-4730-A178-A2F390CEE7BB}");
		
		/// <summary>Category E</summary>
		public static readonly Guid CategoryE = new("{6DCACD9C-CB4C-4964-9C28-FD34DEB775FF}");
		
		/// <summary>ADT</summary>
		public static readonly Guid ADT = new("{3C2188A3-A474-4B55-9277-14D90CE64A0C}");
		
		/// <summary>Errors</summary>
		public static readonly Guid Errors = new("{39C6EEB8-706C-403C-AE93-A8C5105D990B}");
		
		/// <summary>Security</summary>
		public static readonly Guid Security = new("{ADD25C8C-EF18-4E3B-83CE-72F6ECC9C928}");
		
		/// <summary>Presence</summary>
		public static readonly Guid Presence = new("{5BB59F04-828D-48EA-8979-A5E49CE20F79}");
		
		/// <summary>Medical High</summary>
		public static readonly Guid MedicalHigh = new("{DB10B649-B389-44DB-8343-70B3B3A5AB2D}");
		
		/// <summary>Medical Medium</summary>
		public static readonly Guid MedicalMedium = new("{6705BCBE-58EE-43D6-B5A6-400AF831E731}");
		
		/// <summary>Medical Low</summary>
		public static readonly Guid MedicalLow = new("{41124AC0-B118-41ED-87F9-CB6EE68DB244}");

		/// <summary>
		/// This is the only private field in the class, so code outside EventKindGuids cannot read
		/// it. It is also the only field without a summary comment.
		/// </summary>
		private static readonly Guid none = new("{2ffa3c8a-696c-45de-bec2-94be108c9757}");
		
		/// <summary>Ventilator Alarms</summary>
		public static readonly Guid VentilatorAlarms = new("{8306D526-C22A-44A2-B611-04D380E29EE3}");

		/// <summary>Anesthesia Delivery Alarms</summary>
		public static readonly Guid AnesthesiaDeliveryAlarms = new("{530453AF-6A75-48DF-8FB6-26444F0EA446}");

		/// <summary>Infusion Pump Alarms</summary>
		public static readonly Guid InfusionPumpAlarms = new("{B3B789AF-222B-4610-AD62-2AE5584AE04C}");

		/// <summary>Blood Filtration Alarms</summary>
		public static readonly Guid BloodFiltrationAlarms = new("{73370531-7A0C-464F-90EF-87371DCABB28}");

		/// <summary>Blood Gas Analyzer Alarms</summary>
		public static readonly Guid BloodGasAnalyzerAlarms = new("{B18520A2-3C37-47C5-8C69-07F2729E3269}");

		/// <summary>Heart Lung Machine Alarms</summary>
		public static readonly Guid HeartLungMachineAlarms = new("{3EF4B8B9-5B7E-49BB-9233-EB77F2BCEC5E}");

		/// <summary>Incubator Alarms</summary>
		public static readonly Guid IncubatorAlarms = new("{A0FABDD8-A50C-47F4-8BF8-86CC81952B13}");

		/// <summary>Laboratory Info</summary>
		public static readonly Guid LaboratoryInfo = new("{B350A9C4-022A-47B0-A67C-DAFB74F2AC35}");

		/// <summary>Bed</summary>
		public static readonly Guid Bed = new("{78fa597c-2d87-43ff-86b7-3ad5962c4fe9}");

		/// <summary>Scale</summary>
		public static readonly Guid Scale = new("{35f2dd92-166d-4808-af7f-14af2c994bd0}");

		/// <summary>Syringe Pump</summary>
		public static readonly Guid SyringePump = new("{85328965-6f78-4c1f-8d66-83980d70c3bb}");
		
		/// <summary>Volumetric Pump</summary>
		public static readonly Guid VolumetricPump = new("{5d8953ee-3d2a-4776-ab5d-2806a92b6c27}");
		
		/// <summary>Feeding Pump</summary>
		public static readonly Guid FeedingPump = new("{255b644b-28d9-4b1c-a059-3e5c80e2d07b}");

		/// <summary>Balloon Pump</summary>
		public static readonly Guid BalloonPump = new("{083dc3ce-2952-4cc8-9260-6c62c36a164e}");

		/// <summary>Thermo Regulation Device</summary>
		public static readonly Guid ThermoRegulationDevice = new("{dae5d96a-6846-4b03-bff8-f0fd55333e28}");

		/// <summary>CDSS</summary>
		public static readonly Guid CDSS = new("{ad04d02b-41a3-41ed-92ea-79ff075ef3ed}");

		/// <summary>Fire</summary>
		public static readonly Guid Fire = new("{9C3D0583-3C17-49CF-B7D3-008B8F3A9F2E}");

		/// <summary>X-ray</summary>
		public static readonly Guid Xray = new("{30C54AA0-7EE5-4FE6-ACFE-124E3124535C}");
	}
}
