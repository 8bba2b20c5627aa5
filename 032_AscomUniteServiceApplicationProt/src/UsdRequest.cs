using System.Collections.Generic;
using System.Xml.Linq;

namespace Ascom.Unite.ServiceApplicationProtocol
{
	public class UsdRequest : Usd
	{
		#region Enums

		/// <summary>
		/// SystemDefault doubles as the default and the undefined value.
		/// </summary>
		public enum MultiDeviceModeType
		{
			[AsapEnumMember(IsDefault = true, IsUndefined = true)]
			SystemDefault = 0,
			MainDeviceOnly = 1,
			AllExceptInformational = 2,
			AllDevices = 3
		}

		/// <summary>
		/// DevUspLogging is a WORD value that indicates the logging level
		/// that shall be applied to this message while being handled by a specific device:
		/// …………..0 system default/Not set (not included in returned XML data if not set)
		/// …………..1 Undefined
		/// …………..2 none (should not be used for requests due to loss of error information)
		/// …………..3 trace (maximum logging)
		/// •	…………..4 only on success / no error (for diagnostic logging)
		/// </summary>
		public enum LogLevel
		{
			/// <summary>
			/// NotSet is the default; the summary above says it is left out of the XML when not
			/// set.
			/// </summary>
			[AsapEnumMember(IsDefault = true)]
			NotSet = 0,
			[AsapEnumMember(IsUndefined = true)]
			Undefined = 1,
			None = 2,
			Trace = 3,
			OnlyOnSuccess = 4
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Initialised to 3, the middle of the 1 to 5 range.
		/// </summary>
		[AsapNumber(Path = "DelivReq/Priority", Min = 1, Max = 5)]
		public int Priority { get; set; } = 3;

		/// <summary>
		/// Default 0 lies outside the 1 to 999999 range, while a new request starts at 60.
		/// </summary>
		[AsapNumber(Path = "DelivReq/TTL", Min = 1, Max = 999999, Default = 0)]
		public int TimeToLive { get; set; } = 60;

		[AsapString(MinLength = 1, MaxLength = 19, Path = "@logId")]
		public string LogId { get; set; }

		[AsapString(MinLength = 1, MaxLength = 20, Path = "RefId", Required = true)]
		public string RefId { get; set; }

		[AsapSection(Path = "DestAddr", Required = true)]
		public UniteAddressWithUserAndRouting Destination { get; set; }

		/// <summary>
		/// Each excluded address is written as the text content of an ExclAddr element.
		/// </summary>
		[AsapList(Path = "Excluded", ItemName = "ExclAddr", TextContent = true)]
		public List<UniteAddress> ExcludeAddresses { get; set; }

		[AsapSection(Path = "OrigSender", Required = true)]
		public UniteAddressWithUserAndRouting OrigSender { get; set; }

		[AsapSection(Path = "RespAddr")]
		public UniteAddressWithRouting ResponseAddress { get; set; }

		[AsapList(Path = "History", ItemName = "DestAddr")]
		public List<UniteAddressWithUserAndStatus> HistoryAddresses { get; set; }

		[AsapFlag(Path = "DelivSupp/Acceptance")]
		public bool Acceptance { get; set; }

		[AsapFlag(Path = "DelivSupp/Trying")]
		public bool Trying { get; set; }

		[AsapFlag(Path = "DelivSupp/Completion")]
		public bool Completion { get; set; }

		[AsapFlag(Path = "DelivSupp/DelivReceipt")]
		public bool DelivReceipt { get; set; }

		[AsapFlag(Path = "DelivSupp/Redirection")]
		public bool Redirection { get; set; }

		[AsapFlag(Path = "DelivSupp/Availability")]
		public bool Availability { get; set; }

		/// <summary>
		/// The initial value matches the attribute default of 10.
		/// </summary>
		[AsapNumber(Path = "DelivReq/RedirCount", Min = 0, Max = 99, Default = 10)]
		public int RedirectionCount { get; set; } = 10;

		[AsapFlag(Path = "DelivReq/ForcedReception")]
		public bool ForcedReception { get; set; }

		[AsapFlag(Path = "DelivReq/NotToAbsent")]
		public bool NotToAbsent { get; set; }

		/// <summary>
		/// Written as its integer value rather than as a name.
		/// </summary>
		[AsapEnum(SerializeAsNumber = true)]
		public MultiDeviceModeType MultiDeviceMode { get; set; }

		[AsapEnum]
		public LogLevel Logging { get; set; }

		[AsapFlag]
		public bool EntryExitLog { get; set; }

		#endregion

		public override void ToXml(XContainer startElement)
		{
			XElement usdMessage = new XElement("USD");
			startElement.Add(usdMessage);

			usdMessage.SetAttributeValue("type", "request");

			UspDataUtils.BuildProperties(usdMessage, this);
		}
	}
}
